/*
 * Turns the object's z rotation toward the angle Utilss.AngleBetweenVectors gives between the
 * direction to a MainFighter and Vector2.down, searching the scene again once a second while no
 * target is set or the target is destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RotateFollowTarget : MonoBehaviour
{
    Transform _target;
    public float _rotateSpeed = 2f;
    float _timeSinceSearch;
    // Use this for initialization
    void Start()
    {
        if (FindObjectOfType<MainFighter>())
        {
            SetTarget(FindObjectOfType<MainFighter>().transform);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_target)
        {
            float rz = Utilss.AngleBetweenVectors(
                (_target.transform.position - transform.position).normalized,
                Vector2.down);
            // Slerping by _rotateSpeed × deltaTime closes about 3% of the remaining angle each
            // frame at 2 and 60 fps, so turning eases in.
            transform.rotation = Quaternion.Slerp(
                transform.rotation, Quaternion.Euler(0, 0, rz), _rotateSpeed * Time.deltaTime);
        }
        else
        {
            // Throttles FindObjectOfType, which searches the whole scene, to one call per second.
            _timeSinceSearch += Time.deltaTime;
            if (_timeSinceSearch >= 1)
            {
                _timeSinceSearch = 0;
                if (FindObjectOfType<MainFighter>())
                {                                                  
                    SetTarget(FindObjectOfType<MainFighter>().transform);
                }
            }
        }
    }

    void SetTarget(Transform target)
    {
        _target = target;
    }
}
