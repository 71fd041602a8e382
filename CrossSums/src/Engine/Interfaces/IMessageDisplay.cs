namespace Engine.Interfaces
{
    /// <summary>Shows short notification messages over the game.</summary>
    public interface IMessageDisplay
    {
        void ShowMessage(string message);
    }
}
