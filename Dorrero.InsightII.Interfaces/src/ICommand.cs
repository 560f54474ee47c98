/*
 * A command builds its outgoing message, judges each reply with a MsgStatus, and is told its final
 * result.
 */
namespace Dorrero.InsightII.Interfaces
{
    public interface ICommand
    {
        byte[] ObjectID {get;}
        void CommandFinished(CmdResult cmdResult, ErrorCode resultCode);
        byte[] CreateMessage();
        MsgStatus MessageReceived(byte[] resMessage);
    }
}
