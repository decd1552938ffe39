using UnityEngine;

public class FixIphoneX : MonoBehaviour
{
  bool iphoneX;
    // Start is called before the first frame update
    void Start()
    {
      // Size is 5 × height/width with a floor of 8.5. For example, 1920×1080 portrait gives 8.89.
      float ratio = (float)Screen.height / Screen.width;
      float cameraSize = 1000 * ratio / 200;
      if (cameraSize < 8.5f)
      {
        cameraSize = 8.5f;
      }
      GetComponent<Camera>().orthographicSize = cameraSize;
      
    }
}
