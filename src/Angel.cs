/// <summary>
/// Skill 3's angel: flies in beside the hero, hovers and flies off, as the tutorial's angel does.
/// </summary>
public class Angel : AngelInTut
{
}
