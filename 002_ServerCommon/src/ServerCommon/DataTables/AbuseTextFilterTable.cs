using System;
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Abuse words: one chat list per language group and two lists for names.
    /// </summary>
    public class AbuseTextFilterTable
    {
        public List<AbuseTextFilter> chatFilterList = new List<AbuseTextFilter>();
        public List<AbuseTextFilter> chatFilterListJP = new List<AbuseTextFilter>();
        public List<AbuseTextFilter> chatFilterListCN = new List<AbuseTextFilter>();
        public List<AbuseTextFilter> chatFilterListTW = new List<AbuseTextFilter>();
        public List<AbuseTextFilter> nameList = new List<AbuseTextFilter>();
        public List<AbuseTextFilter> nameList2 = new List<AbuseTextFilter>();

        /// <summary>
        /// The chat list of the current country; countries without their own list use chatFilterList.
        /// </summary>
        List<AbuseTextFilter> GetChatFilterList()
        {
            switch (ServerCommonProperties.country)
            {
                case "JP": return chatFilterListJP;
                case "CN": return chatFilterListCN;
                case "TW": return chatFilterListTW;
                default: return chatFilterList;
            }
        }

        static bool ContainsAny(List<AbuseTextFilter> list, string text)
        {
            if (string.IsNullOrEmpty(text) || list == null)
            {
                return false;
            }

            for (int i = 0; i < list.Count; i++)
            {
                string word = list[i].ftext;
                if (string.IsNullOrEmpty(word))
                {
                    continue;
                }
                if (text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the name holds a word of either name list or of the chat list.
        /// </summary>
        public bool ContainsAbuseTextOfName(string name)
        {
            return ContainsAny(nameList, name) || ContainsAny(nameList2, name) || ContainsAny(GetChatFilterList(), name);
        }

        /// <summary>
        /// True when the text holds a word of the current country's chat list.
        /// </summary>
        public bool ContainsAbuseTextOfCommonText(string text)
        {
            return ContainsAny(GetChatFilterList(), text);
        }

        /// <summary>
        /// Replaces every chat-list word found in the text with as many '*' as it has characters.
        /// </summary>
        public string ChangeAbuseTextOfChatText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            List<AbuseTextFilter> list = GetChatFilterList();
            for (int i = 0; i < list.Count; i++)
            {
                string word = list[i].ftext;
                if (string.IsNullOrEmpty(word))
                {
                    continue;
                }

                int pos = text.IndexOf(word, StringComparison.OrdinalIgnoreCase);
                while (pos >= 0)
                {
                    text = text.Substring(0, pos) + new string('*', word.Length) + text.Substring(pos + word.Length);
                    pos = text.IndexOf(word, pos + word.Length, StringComparison.OrdinalIgnoreCase);
                }
            }
            return text;
        }
    }
}
