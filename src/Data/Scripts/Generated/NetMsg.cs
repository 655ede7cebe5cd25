using System.Collections.Generic;
using System.Text;
using LitJson;

/// <summary>
/// Socket消息. 数据包: 长度(4字节, 大端, 为后面操作码与内容的字节数) + 操作码(4字节, 大端) + 内容(UTF8的JSON)
/// </summary>
public class NetMsg
{
    private const int IntSize = 4;

    // 收到但还没拼成完整数据包的字节
    private static readonly List<byte> s_buffer = new List<byte>();

    private readonly EmOpCode m_code;
    private readonly string m_msg;

    private NetMsg(EmOpCode code, string msg)
    {
        m_code = code;
        m_msg = msg;
    }

    public EmOpCode Code
    {
        get { return m_code; }
    }

    /// <summary>
    /// 消息内容(JSON)
    /// </summary>
    public string GetMsg()
    {
        return m_msg;
    }

    /// <summary>
    /// 拼接收到的数据, 有完整的数据包时取出第一条消息, 否则返回null
    /// </summary>
    public static NetMsg Combine(byte[] buffer)
    {
        s_buffer.AddRange(buffer);
        if (s_buffer.Count < IntSize)
        {
            return null;
        }
        byte[] data = s_buffer.ToArray();
        int length = ReadInt(data, 0);
        if (data.Length < IntSize + length)
        {
            return null;
        }
        int code = ReadInt(data, IntSize);
        string msg = Encoding.UTF8.GetString(data, IntSize * 2, length - IntSize);
        s_buffer.RemoveRange(0, IntSize + length);
        return new NetMsg((EmOpCode)code, msg);
    }

    /// <summary>
    /// 把要发送的消息打成数据包
    /// </summary>
    public static byte[] Serialize(NetSendMsg sendArg)
    {
        byte[] body = Encoding.UTF8.GetBytes(JsonMapper.ToJson(sendArg));
        byte[] buffer = new byte[IntSize * 2 + body.Length];
        WriteInt(buffer, 0, IntSize + body.Length);
        WriteInt(buffer, IntSize, sendArg.cmd);
        body.CopyTo(buffer, IntSize * 2);
        return buffer;
    }

    /// <summary>
    /// 丢弃未拼完的数据(重新连接时)
    /// </summary>
    public static void Clear()
    {
        s_buffer.Clear();
    }

    private static int ReadInt(byte[] data, int offset)
    {
        return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
    }

    private static void WriteInt(byte[] data, int offset, int value)
    {
        data[offset] = (byte)(value >> 24);
        data[offset + 1] = (byte)(value >> 16);
        data[offset + 2] = (byte)(value >> 8);
        data[offset + 3] = (byte)value;
    }
}
