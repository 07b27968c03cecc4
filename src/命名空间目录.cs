/// <summary>
/// An empty static class with no members, in the global namespace.
/// </summary>
public static class 命名空间目录
{
}
