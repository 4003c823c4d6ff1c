using UnityEngine;
using UnityEngine.UI;

public class ScrollBehaviour : MonoBehaviour
{



    //The index of the material that we want to offset
    public int materialIndex = 0;
    public Image MyMat;
    //The UV Coordinates that we want to animate
    public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
    //The name of the texture parameter that we want to scroll in our shader.
    public string textureName = "_MainTex";
    //Here we store the offset that runs between -1 and 1 in both U and V axis.
    Vector2 uvOffset = Vector2.zero;

    void Update()
    {
        // Uses total time instead of adding up per frame, so the offset depends only on the clock
        // and grows without limit.
        float inc = Time.time * uvAnimationRate.x;
        float inc1 =  Time.time* uvAnimationRate.y;

        // Goes through the material instance, so each Image scrolls on its own, and scrolls the
        // texture that textureName names.
        MyMat.material.SetTextureOffset(textureName, new Vector2(inc, inc1));

    }
}
