/*
 * Moves this object forever between where it starts and targePosition, each leg a straight glide
 * lasting about duration seconds. When the object is selected in the editor, the path is drawn as
 * red gizmos.
 */
using UnityEngine;
using System.Collections;

namespace LorvoNia
{
    public class ELMEVEX_CameraMovement : MonoBehaviour
    {
        [SerializeField]
        private Vector3 targePosition;
        private Vector3 startPostion;
        [SerializeField]
        private float duration = 25;

        private IEnumerator Start()
        {
            startPostion = transform.position;
            while (true)
            {
                // Each yield waits for one leg to finish before the return leg starts.
                yield return StartCoroutine(MoveCamera(startPostion, targePosition));
                yield return StartCoroutine(MoveCamera(targePosition, startPostion));
            }
        }

        private IEnumerator MoveCamera(Vector3 startPoint, Vector3 targetPoint)
        {
            float i = 0f;
            // rate is the fraction of a leg covered per second. With duration 25, i grows by
            // deltaTime / 25, so one leg lasts about 25 seconds.
            float rate = 1 / duration;
            while (i < 1f)
            {
                i += Time.deltaTime * rate;
                // Lerp clamps i to 1, so the last frame's overshoot still ends exactly on
                // targetPoint.
                transform.position = Vector3.Lerp(startPoint, targetPoint, i);
                yield return null;
            }
        }
        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, 0.3f);
            Gizmos.DrawLine(transform.position, targePosition);
            Gizmos.DrawWireSphere(targePosition, 0.3f);
        }
    }
}
