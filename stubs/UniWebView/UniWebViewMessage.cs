// Stand-in for UniWebView's UniWebViewMessage: a message the page sends as "path://...", kept raw and with its path.
public class UniWebViewMessage
{
    public string rawMessage { get; private set; }
    public string path { get; private set; }

    public UniWebViewMessage(string rawMessage)
    {
        this.rawMessage = rawMessage;
        int schemeEnd = rawMessage.IndexOf("://", System.StringComparison.Ordinal);
        path = schemeEnd < 0 ? string.Empty : rawMessage.Substring(0, schemeEnd);
    }
}
