namespace Calabash.Serializer
{
    /// <summary>
    /// 管道消息
    /// </summary>
    public class Message
    {
    }
}
