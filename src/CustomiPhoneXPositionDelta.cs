using UnityEngine;
using UnityEngine.UI;

public class CustomiPhoneXPositionDelta : MonoBehaviour {

    public float iphoneXNotchDelta;

    // Use this for initialization
    void Start()
    {
#if UNITY_IOS
        if (UiScaler.AspectRatio < UiScaler.ASPECT_RATIO_IPHONE_X && UiScaler.AspectRatio > UiScaler.ASPECT_RATIO_IPHONE)
        {
            GameObject g = GetComponent<GridLayoutGroup>().transform.GetChild(0).gameObject;
            g.SetActive(false);

            if (iphoneXNotchDelta != 0)
                Instantiate(g, new Vector3(g.transform.position.x, g.transform.position.y - iphoneXNotchDelta, g.transform.position.z), Quaternion.identity, g.transform.parent).SetActive(true);
        }
#endif
    }
}
