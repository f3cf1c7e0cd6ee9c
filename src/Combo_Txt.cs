/*
 * Floating combo label: keeps its x within ±5.1 when created, then each frame rises by MySpeed per
 * second and loses MyColorSpeed of alpha per second, destroying itself once alpha reaches zero.
 */
using UnityEngine;

public class Combo_Txt : MonoBehaviour
{
    private TextMesh TxtMesh;
    public float MyColorSpeed = 100;
    public float MySpeed = 1;

    // Use this for initialization
    void Start()
    {
        if (this.transform.position.x > 5.1f)
        {
            this.transform.position = new Vector3(5.1f, this.transform.position.y, this.transform.position.z);
        }

        if (this.transform.position.x < -5.1f)
        {
            this.transform.position = new Vector3(-5.1f, this.transform.position.y, this.transform.position.z);
        }

        TxtMesh = this.GetComponent<TextMesh>();
    }

    // Update is called once per frame
    void Update()
    {
        //アルファ値を下げていく=テキストを消していく
        if (TxtMesh.color.a > 0)
        {
            // Example: with MyColorSpeed at 2, a fully opaque label fades out in half a second.
            float alpha = TxtMesh.color.a - Time.deltaTime * MyColorSpeed;
            TxtMesh.color = new Color(TxtMesh.color.r,
                TxtMesh.color.g,
                TxtMesh.color.b, alpha);
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + Time.deltaTime * MySpeed, this.transform.position.z);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
