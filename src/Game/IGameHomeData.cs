namespace Game
{
    /// <summary>
    /// Marks the customization data of the face editor.
    /// </summary>
    public interface IGameHomeData
    {
    }
}
