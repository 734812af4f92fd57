/// <summary>
/// Layer numbers: the program's own layers follow the engine's eight built-in ones.
/// </summary>
public enum GameLayer
{
    popup = 8,
    Popup3D = 9,
    Popup3DFront = 10,
}
