/// <summary>
/// The same scrolling piece as Midground under another name.
/// </summary>
public class BackGround : Midground
{
}
