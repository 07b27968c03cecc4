/*
 * Keeps an effect at 高度 above its unit while 状态_法老王BUFF is positive. It destroys itself when the
 * unit is destroyed, the counter reaches zero or below, or a DEATH frame event fires.
 */
using UnityEngine;

public class TX_法老王Buff : MonoBehaviour
{
    public DragonBones.UnityArmatureComponent Data_Arm;
    public Data_单位主属性 Data_主属性;

    public string 动画;
    public float 高度;

    void Start()
    {
        Data_Arm.animation.Play(动画, -1);
        this.Data_Arm.AddEventListener(DragonBones.EventObject.FRAME_EVENT, this.响应_事件响应);

        // Running Update right away positions the effect before its first frame is shown.
        Update();
    }

    void Update()
    {
        Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 1000;

        // Unity's == also treats a destroyed unit as null, so the effect goes with its unit.
        if(Data_主属性 == null)
        {
            Destroy(gameObject);
            return;
        }

        if(Data_主属性.状态_法老王BUFF <= 0)
        {
            Destroy(gameObject);
            return;
        }

        transform.position = Data_主属性.transform.position + new Vector3(0, Data_主属性.判断_高度 + 高度, 0);
    }

    private void 响应_事件响应(string type, DragonBones.EventObject obj)
    {
        if (obj.name == "DEATH")
        {
            Destroy(gameObject);
        }
    }
}
