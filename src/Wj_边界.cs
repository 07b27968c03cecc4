/*
 * Destroys the object of any collider that enters this trigger; Start and Update do nothing.
 */
using UnityEngine;

public class Wj_边界 : MonoBehaviour {
    private void Start() {
    }

    private void Update() {
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        UnityEngine.Object.Destroy(collision.gameObject);
    }
}
