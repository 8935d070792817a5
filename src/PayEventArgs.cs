/*
 * Event carrying a payment result: an int code and an untyped message object, both set once in the
 * constructor and read-only afterwards.
 */
using GameFramework.Event;

public class PayEventArgs : GameEventArgs
{
    //支付错误码
    public int Code { get; private set; }
    //支付信息
    public object Msg { get; private set; }

    public PayEventArgs(int code, object msg)
    {
        Code = code;
        Msg = msg;
    }
    
    public override void Clear()
    {
    }

    public static int EventId = typeof(PayEventArgs).GetHashCode();
    public override int Id
    {
        get { return EventId; }
    }
}
