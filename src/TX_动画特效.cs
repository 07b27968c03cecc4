/*
 * Plays a DragonBones animation and keeps its draw order tied to its y position with a +1000
 * offset. It destroys the object when the animation sends a DEATH frame event.
 */
using UnityEngine;

public class TX_动画特效 : MonoBehaviour {
    private void Start() {
        this.Data_Arm.animation.Play(this.动画, -1);
        this.Data_Arm.AddEventListener("frameEvent", new DragonBones.ListenerDelegate<DragonBones.EventObject>(this.响应_事件响应));
        this.Update();
    }

    private void Update() {
        this.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(base.transform.position.y * -100f) + 1000;
    }

    private void 响应_事件响应(string type, DragonBones.EventObject obj) {
        if (obj.name == "DEATH") {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    public DragonBones.UnityArmatureComponent Data_Arm;

    public string 动画;
}
