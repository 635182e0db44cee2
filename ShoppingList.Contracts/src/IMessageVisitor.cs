/*
 * Receives each payload decoded by Message.Visit, with one overload per message type.
 */
namespace ShoppingList.Contracts
{
    public interface IMessageVisitor
    {
        void Accept(ConnectMessage msg);
        void Accept(UpdatesMessage msg);
        void Accept(UpdatesPushMessage msg);
    }
}
