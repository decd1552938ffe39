using UnityEngine;

public class MoveText : MonoBehaviour
{

    Vector3 up; 

    // Start is called before the first frame update
    void Start()
    {
      up = Vector3.up;
    }
    void Update()
    {
      // Moves 50 units per second along the local up axis, whatever the frame rate.
      transform.Translate(up * 50f * Time.deltaTime);
    }
}
