public class UIPage_Title : UIPage
{
}
