// Main is 0, the state a city run starts in.
public enum GameState
{
    Main,
    ReturnOffer,
    End,
    Return
}
