namespace Brivivel.Setting
{
    /// <summary>
    /// The device the app runs on, set by the platform at start and sent with the logs.
    /// </summary>
    public class UserInfo
    {
        public static UserInfo Instance { get; } = new UserInfo();

        public string OS { get; set; }

        public string Device { get; set; }
    }
}
