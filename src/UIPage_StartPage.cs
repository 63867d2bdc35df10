public class UIPage_StartPage : UIPage
{
}
