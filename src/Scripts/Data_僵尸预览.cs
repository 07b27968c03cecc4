/*
 * Plays stand0 on each direct child that has a DragonBones armature component and skips the
 * others; an armature named 铁栅门僵尸 then switches to stand_zl0.
 */
using UnityEngine;
using DragonBones;

public class Data_僵尸预览 : MonoBehaviour
{
    void Start ()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            var st = transform.GetChild(i).GetComponent<UnityArmatureComponent>();

            if (st != null)
            {
                st.animation.Play("stand0", -1);

                if (st.armature.name == "铁栅门僵尸")
                {
                    st.animation.Play("stand_zl0", -1);
                }
            }
        }
	}
}
