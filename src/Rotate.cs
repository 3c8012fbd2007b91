using UnityEngine;

public class Rotate : MonoBehaviour
{
    //旋转摄像机
    private Vector3 angle;
    // Use this for initialization
    void Start()
    {
        // The angle is kept in a field instead of being read back from the transform each frame.
        // Reading eulerAngles back can return an equivalent but different triple.
        angle = transform.eulerAngles;
    }
	
    // Update is called once per frame
    void Update()
    {
        // The object turns 100 degrees per second whatever the frame rate. At 60 fps that is about
        // 1.67 degrees per frame, or one full turn in 3.6 s.
        angle.y += Time.deltaTime * 100;
        transform.eulerAngles = angle;
    }
}
