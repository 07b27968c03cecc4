/// <summary>
/// Holds shared string constants: four state names (stand, attack, attack_spell, death), one marker
/// constant, a frame-event name and five upper-case event names.
/// </summary>
public static class _UN
{
    public const string 状态_站立 = "stand";
    public const string 状态_攻击 = "attack";
    public const string 状态_攻击_施法 = "attack_spell";
    public const string 状态_死亡 = "death";
    public const string 标记_无 = "";
    public const string 事件_帧事件 = "frameEvent";
    public const string 事件_攻击 = "ATTACK";
    public const string 事件_攻击结束 = "ATTACK_END";
    public const string 事件_攻击_施法 = "ATTACK_SPELL";
    public const string 事件_攻击_施法结束 = "ATTACK_SPELL_END";
    public const string 事件_死亡 = "DEATH";
}
