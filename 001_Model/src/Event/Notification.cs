/*
 * Holds one user's message with awarded points, a link and a validity window, and builds the text
 * shown to the user.
 */
using System;

namespace Model.Event
{
    public class Notification
    {

        public int AddedNP { get; set; }

        public string UserIdString { get; set; } = string.Empty;

        public string Message { get; set; } = string.Empty;

        public string Url { get; set; } = string.Empty;

        public DateTime CreatedDate { get; set; } = DateTime.Today;

        public DateTime EndDate { get; set; } = DateTime.MaxValue;

        public string GetFullMessage()
        {
            var str = Message;
            // The points line is added only when AddedNP is positive.
            if (AddedNP > 0)
            {
                str += $"{Environment.NewLine}にゃいんポイント(NP)を {AddedNP} 加算させていただきました。";
            }

            return str;
        }

        public string Id { get; set; } = Guid.NewGuid().ToString();
    }
}
