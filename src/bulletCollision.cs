/// <summary>
/// The animation arrow that goes with each shot; removed like the arrow itself.
/// </summary>
public class bulletCollision : Arrow
{
}
