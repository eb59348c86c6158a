/*
 * Moves this camera to follow a target on the chosen axes each frame and eases its orthographic
 * size toward a target size. Following pauses while CameraShake reports isShaking or
 * PatrollingCamera reports isPatrolling, and until GameManager reports that the game has started.
 * The bounds queries rebuild their rectangle from the current camera position, orthographic size
 * and screen aspect on every call, so their results follow movement and zoom. OnDrawGizmos
 * outlines the most recently computed lodBound.
 */
using UnityEngine;

public class FollowingCamera : MonoBehaviour
{
    public static FollowingCamera Instance { get => instance; }
    private static FollowingCamera instance;

    [Header("Setting")]
    public GameObject player;
    Transform target;
    private float targetSize;
    /// <summary>
    /// Setting TargetSize also sets step to one twentieth of the current gap, so any zoom takes
    /// about 20 Update frames; from 10 to 6, step is 0.2.
    /// </summary>
    private float TargetSize
    {
        get => targetSize;
        set
        {
            targetSize = value;
            step = Mathf.Abs((cam.orthographicSize - targetSize) / 20f);
        }
    }

    private float step;
    public Vector3 offset;

    //카메라를 고정할 축 설정
    public bool follow_x, follow_y, follow_z;

    /// <summary>
    /// Multiplies the orthographic size to give the LOD rectangle's height. The visible height is
    /// size times 2, so a value of 2 matches the view and larger values reach beyond it.
    /// </summary>
    public float lodDistance;

    private Camera cam;

    [HideInInspector]
    public Bounds camBound;

    [HideInInspector]
    public Bounds lodBound;

    [HideInInspector]
    public Bounds lod0Bound;

    void Awake()
    {
        //싱글톤 생성
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // A second instance destroys its own object, so the first one stays as Instance.
            Destroy(gameObject);
        }
        cam = GetComponent<Camera>();
    }

    void Start()
    {
        target = player.transform;
        TargetSize = Values.Instance.InitialCameraSize;
    }

    void Update()
    {
        // Needs CameraShake.Instance and PatrollingCamera.Instance to exist. While either is
        // active, that other script controls the camera's position.
        if (target != null && !CameraShake.Instance.isShaking && !PatrollingCamera.Instance.isPatrolling)
        {
            if (GameManager.Instance.isGameStarted)
            {
                //카메라 위치 제어
                if (target.position + offset != transform.position)
                {
                    Vector3 targetPos = transform.position;
                    if (follow_x)
                    {
                        targetPos.x = target.position.x + offset.x;
                    }
                    if (follow_y)
                    {
                        targetPos.y = target.position.y + offset.y;
                    }
                    if (follow_z)
                    {
                        targetPos.z = target.position.z + offset.z;
                    }
                    transform.position = targetPos;
                }

                //카메라 시야 제어
                if (cam.orthographicSize != TargetSize)
                {
                    // MoveTowards never overshoots, so the last step lands exactly on TargetSize.
                    cam.orthographicSize = Mathf.MoveTowards(cam.orthographicSize, TargetSize, step);
                }
            }

        }
    }

    //카메라 포지션 반환
    public Vector3 GetPositionAt2D()
    {
        Vector3 tmp = transform.position;
        // Dropping z makes the result comparable to positions of 2D objects.
        tmp.z = 0;
        return tmp;
    }

    //카메라 시야 바운드 설정
    public void OrthographicBounds()
    {
        float screenAspect = (float)Screen.width / (float)Screen.height;
        float cameraHeight = cam.orthographicSize * 2;
        // Width is height times aspect. With size 5 on a 1920x1080 screen, the height is 10 and
        // the width is about 17.78.
        camBound = new Bounds(transform.GetComponent<Camera>().transform.position, new Vector3((cameraHeight * screenAspect), cameraHeight, 0));

    }

    //오브젝트가 카메라 바운드 안에 들어가 있는지 확인
    public bool IsInsideOfCamera2D(Vector3 pos)
    {
        // Each call also overwrites the public camBound field.
        OrthographicBounds();

        // Only strict comparisons reject, so a point exactly on an edge counts as inside.
        if (pos.x > camBound.max.x)
        {
            return false;
        }
        if (pos.x < camBound.min.x)
        {
            return false;
        }
        if (pos.y > camBound.max.y)
        {
            return false;
        }
        if (pos.y < camBound.min.y)
        {
            return false;
        }

        return true;
    }

    public bool IsInsideOfCamera2D(Vector3 pos, Vector3 camPos)
    {
        float screenAspect = (float)Screen.width / (float)Screen.height;
        // This overload uses three times the size, which is 1.5 times the visible height, and
        // centres it on camPos. It leaves camBound unchanged. With size 5 the height is 15.
        float cameraHeight = cam.orthographicSize * 3;
        Bounds tmpBounds = new Bounds(camPos, new Vector3((cameraHeight * screenAspect), cameraHeight, 0));
        if (pos.x > tmpBounds.max.x)
        {
            return false;
        }
        if (pos.x < tmpBounds.min.x)
        {
            return false;
        }
        if (pos.y > tmpBounds.max.y)
        {
            return false;
        }
        if (pos.y < tmpBounds.min.y)
        {
            return false;
        }

        return true;
    }

    //LOD 적용을 위한 바운드 설정
    public void OrthographicBoundsLOD()
    {
        float screenAspect = (float)Screen.width / (float)Screen.height;
        float cameraHeight = cam.orthographicSize * lodDistance;
        lodBound = new Bounds(transform.GetComponent<Camera>().transform.position, new Vector3((cameraHeight * screenAspect), cameraHeight, 0));
    }

    //오브젝트가 LOD Bound 안에 있는지 확인
    public bool IsInsideOfLOD(Vector3 pos)
    {
        OrthographicBoundsLOD();

        if (lodBound.max.x < pos.x)
        {
            return false;
        }
        if (lodBound.min.x > pos.x)
        {
            return false;
        }
        if (lodBound.max.y < pos.y)
        {
            return false;
        }
        if (lodBound.min.y > pos.y)
        {
            return false;
        }

        return true;
    }

    public void SetTarget(GameObject player)
    {
        // Changing target here makes Update follow the new object from the next frame.
        target = player.transform;
        this.player = player;
    }

  
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;

        // Until a LOD query has run, lodBound has zero size and the outline collapses to a point.
        float sizeX = lodBound.size.x * 0.5f;
        float sizeY = lodBound.size.y * 0.5f;

        Vector3 tl = new Vector3(transform.position.x - sizeX, transform.position.y + sizeY, 1);
        Vector3 tr = new Vector3(transform.position.x + sizeX, transform.position.y + sizeY, 1);
        Vector3 bl = new Vector3(transform.position.x - sizeX, transform.position.y - sizeY, 1);
        Vector3 br = new Vector3(transform.position.x + sizeX, transform.position.y - sizeY, 1);

        Gizmos.DrawLine(tl, tr);
        Gizmos.DrawLine(tr, br);
        Gizmos.DrawLine(br, bl);
        Gizmos.DrawLine(bl, tl);
    }

}
