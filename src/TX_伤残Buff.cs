/*
 * Keeps an animation attached above its unit and removes it when the unit no longer exists, when
 * 状态_伤残 drops to zero or below, or when the animation emits DEATH.
 */
using UnityEngine;

public class TX_伤残Buff : MonoBehaviour {
    private void Start() {
        this.Data_Arm.animation.Play(this.动画, -1);
        this.Data_Arm.AddEventListener("frameEvent", new DragonBones.ListenerDelegate<DragonBones.EventObject>(this.响应_事件响应));
        // Calling Update once places and sorts the effect before its first rendered frame.
        this.Update();
    }

    private void Update() {
        this.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(base.transform.position.y * -100f) + 1000;
        if (this.Data_主属性 == null) {
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }
        if (this.Data_主属性.状态_伤残 <= 0f) {
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }
        // Tracks the unit every frame, lifted by its 判断_高度 and by this object's own 高度.
        base.transform.position = this.Data_主属性.transform.position + new Vector3(0f, this.Data_主属性.判断_高度 + this.高度, 0f);
    }

    private void 响应_事件响应(string type, DragonBones.EventObject obj) {
        if (obj.name == "DEATH") {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    public DragonBones.UnityArmatureComponent Data_Arm;

    public Data_单位主属性 Data_主属性;

    public string 动画;

    public float 高度;
}
