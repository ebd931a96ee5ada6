using System;
using LitJson;

/// <summary>
/// Event arguments that carry one message string, set at construction.
/// </summary>
public class MsgEventArgs : System.EventArgs
{
    public MsgEventArgs(string msg)
    {
        this.Msg=msg;
    }
    public string Msg {
        get;set;
    }
}
