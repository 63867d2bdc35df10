public delegate void OnFsmReturn();
