/*
 * Animates a short-lived text popup. The root drifts sideways while the child 图像 rises and falls
 * under gravity, bouncing on a floor at Y落点 + Y厚度 × 尺寸. The text fades out and the object destroys
 * itself, with all motion scaled by game speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Data_嘈杂石榴字幕主属性 : MonoBehaviour
{

    #region 线性信息
    public Transform 图像;

    public float 尺寸;

    public float Y落点;

    public float Y速度;

    public float Y厚度;

    public float X速度;

    public float R速度;

    public int 落地次数;

    private float 生命周期=1.5f;

    #endregion
    #region 启动
    void Start()
    {
        Y速度 =Random.Range(4f,6f);
        X速度 = Random.Range(-4f, 4f);
    }
    #endregion
    #region 持续运行
    void Update()
    {


        {
            // Lower popups draw on top. For example, y 1 gives order 0 and y −2 gives order 300.
            GetComponent<Canvas>().sortingOrder = (int)(transform.position.y * -100) + 100;
        }


        {
            transform.Translate(new Vector2(X速度, 0) * 尺寸 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);

            图像.Translate(new Vector2(0, Y速度) * 尺寸 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);

            // A constant pull of 16 units per second squared.
            Y速度 -= 16 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            X速度 = Mathf.Lerp(X速度, 0, Time.deltaTime * 3f);
            R速度 = Mathf.Lerp(R速度, 0, Time.deltaTime * 3f);

        }

        {
            // Starting at 1.5 and dropping 1.5 per scaled second, the popup lives 1 second. Its
            // alpha fades from 1 to 0 over the last two thirds of that.
            生命周期 -= 1.5f * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            if (生命周期 <= 1)
            {
                图像.GetComponent<Text>().color = new Color(图像.GetComponent<Text>().color.r, 图像.GetComponent<Text>().color.g, 图像.GetComponent<Text>().color.b, 生命周期);
            }

            if (生命周期 <= 0)
            {
                Destroy(gameObject);
            }
        }

        // The first landing bounces up at speed 3 and the second at 1.5. After that the text is
        // only clamped to the floor.
        if (图像.position.y < (Y落点 + Y厚度 * 尺寸))
        {

            图像.position = new Vector2(图像.position.x, Y落点 + Y厚度 * 尺寸);
            落地次数 += 1;
            if (落地次数 == 1)
            {
                Y速度 = 3f;
            }
            if (落地次数 == 2)
            {
                Y速度 = 1.5f;
            }

        }

    }
    #endregion
}
