using UnityEngine;

namespace Creatures
{
    /// <summary>
    /// 카메라의 회전과 무관히 항상 카메라를 바라보는 빌보드를 구현하는 컴포넌트
    /// </summary>
    public class CreatureBillBoard : MonoBehaviour
    {
        public Transform _creatureCameraTrs;                // 빌보드 타겟 카메라
        private Transform _transform;                       // 빌보드 타겟 오브젝트의 트랜스폼 프로퍼티

	    void Awake()
        {
            _transform = transform;
	    }

	    void Start ()
        {

        }
	
        // 프레임마다 카메라를 바라본다.
	    void Update ()
        {
            if (null == _creatureCameraTrs)
            {
                return;
            }

            // LookAt aims the forward axis at the camera. The angles then negate pitch, turn yaw
            // by 180 and drop roll, e.g. (10, 30, z) becomes (-10, -150, 0).
            _transform.LookAt(_creatureCameraTrs);

            // x축 y축만 이동하기 위함임. x축만 회전을 고정하면 순간적으로 눕는 상황이 존재함.
            Vector3 eulerAngles = new Vector3(-_transform.eulerAngles.x, _transform.eulerAngles.y - 180.0f, 0);
            _transform.eulerAngles = eulerAngles;
        }
    }
}
