// 消息内容
public class MessageEntity
{
    public string Key;
    public object[] Value;

    /// <summary>
    /// The params array holds the values after the key, so new MessageEntity("k", 1, 2) gives Value
    /// {1, 2}.
    /// </summary>
    public MessageEntity(string key, params object[] value)
    {
        Key = key;
        Value = value;
    }
}
