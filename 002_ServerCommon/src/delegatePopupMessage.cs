public delegate void delegatePopupMessage();
