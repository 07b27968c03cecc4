/*
 * Sends damage, armour damage and status to a target by SendMessage, packing the arguments into
 * one object array, and plays sounds at the saved volume.
 */
using UnityEngine;

public static class 输出
{
    public static void 输出_伤害(GameObject 来源, GameObject 目标, float 伤害, 伤害_攻击类型 攻击类型, 伤害_属性类型 属性类型, 伤害_弹药类型 弹药类型, bool 强制 = false)
    {
        // The enums go as ints and the source goes last, so the receiver must unpack the array in
        // this order.
        目标.SendMessage("事件响应_伤害", new object[] { 伤害, (int)攻击类型, (int)属性类型, (int)弹药类型, 强制, 来源 });
    }

    public static void 输出_防具伤害(GameObject 来源, GameObject 目标, float 伤害, 伤害_攻击类型 攻击类型, 伤害_属性类型 属性类型, 伤害_弹药类型 弹药类型)
    {
        目标.SendMessage("事件响应_防具伤害", new object[] { 伤害, (int)攻击类型, (int)属性类型, (int)弹药类型, 来源 });
    }

    public static void 输出_状态(GameObject 目标, string 名称, float 时间 = 0.1f)
    {
        目标.SendMessage("事件响应_状态", new object[] { 名称, 时间 });
    }

    public static void 输出_音效(AudioClip 音效)
    {
        AudioSource.PlayClipAtPoint(音效, Vector3.zero, PlayerPrefs.GetFloat("音效量", 1));
    }
}
