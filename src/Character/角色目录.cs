/*
 * Declares an empty static class, with no members, inside the Character namespace.
 */
namespace Character
{
    public static class 角色目录
    {
    }
}
