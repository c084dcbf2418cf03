/*
 * Runs a tap-driven toss loop each frame: a press, when allowed, raises the target height, which
 * the buddy then climbs along upTimeCurve and falls back from along downTimeCurve. The two moving
 * flags and the shared timer t, reset at the tap and at the peak, carry Update through those
 * phases. While falling, a new tap opens only inside a window tied to the target. Each frame the
 * height is printed and shrinks both transforms.
 */
using UnityEngine;
using UnityEngine.UI;

public class TosserController : MonoBehaviour
{

    public Transform tosserTransform;
    public Transform buddyTransform;

    public Text currentDistanceText;

    private bool isBuddyMovingUpwards;
    private bool isBuddyMovingDownwards;
    
    public AnimationCurve upTimeCurve;
    public AnimationCurve downTimeCurve;

    public float t = 0;

    private float currentDistance = 0;
    private float initialDistance = 0;
    private float nextDistance = 5;
    private float timeToReachNextDistance = 1;

    public bool allowedToTap = true;

    public float environmentMaxDistanceLimit = 5000;
    public float buddyMaxDistanceLimit = 100;

    public float environmentMinScaleLimit = 10;
    public float buddyMinScaleLimit = 5;

    public float tossorStrength = 1;
    public float accuracy = 1;

    private void Update()
    {

        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
        {
            if (allowedToTap == true)
            {
                // Cleared at once so one fall cannot raise the target twice; only IsAllowedToTap
                // sets it again.
                allowedToTap = false;
                CalculateNextDistance();

                t = 0;
                isBuddyMovingUpwards = true;
                Debug.Log("Next distance: " +nextDistance);
                Debug.Log("Tap distance: " + currentDistance);
            }            
        }

        // A tap mid-fall sets the upward flag without clearing the downward one; the else-if lets
        // rising win until the peak check hands back to falling.
        if (isBuddyMovingUpwards == true)
        {
            MoveUpwards();
            CheckUpValueReached();
        }
        else if (isBuddyMovingDownwards == true)
        {
            MoveDownwards();
            CheckDownValueReached();

            // Runs after the landing check in the same frame, so a landing at initialDistance lies
            // below the tap window and taps stay closed.
            IsAllowedToTap();
        }
        
        ShowMeters();
        ScaleEnvironment();
        ScaleBuddy();

    }

    private void MoveUpwards()
    {
        t += Time.deltaTime;
        float r = t / timeToReachNextDistance;
        
        currentDistance = Mathf.Lerp(initialDistance, nextDistance, upTimeCurve.Evaluate(r));
    }

    private void MoveDownwards()
    {
        t += Time.deltaTime;
        float r = t / timeToReachNextDistance;

        currentDistance = Mathf.Lerp(nextDistance, initialDistance, downTimeCurve.Evaluate(r));
    }

    private void CheckUpValueReached()
    {
        // Mathf.Lerp clamps its factor, so this is reached only once upTimeCurve evaluates to 1 or
        // more.
        if (currentDistance >= nextDistance)
        {
            t = 0;
            isBuddyMovingUpwards = false;
            isBuddyMovingDownwards = true;
        }
    }

    private void CheckDownValueReached()
    {
        if (currentDistance <= initialDistance)
        {
            isBuddyMovingDownwards = false;
        }
    }

    private void ShowMeters()
    {
        currentDistanceText.text = currentDistance.ToString("F2") + "m";
    }

    private void CalculateNextDistance()
    {
        // With accuracy and strength at 1, 5 becomes 7.5 and the rise lasts Log10(7.5), about 0.88
        // s; the next tap gives 11.25 and about 1.05 s.
        nextDistance *= 1.5f * accuracy * tossorStrength;
        timeToReachNextDistance = Mathf.Log10(nextDistance);
    }

    private void ScaleEnvironment()
    {        
        if (currentDistance < environmentMaxDistanceLimit && currentDistance > 0)
        {            
            // At 2 m the scale is 10 / 2 = 5; below 1 m it hits the cap of 10. A height of exactly
            // 0 or of the limit leaves it unchanged.
            float newScale = 1 / currentDistance;
            tosserTransform.localScale = Vector3.one * environmentMinScaleLimit * newScale;
            tosserTransform.localScale = ClampVector(tosserTransform.localScale, 0, 10);
        }
        else if (currentDistance > environmentMaxDistanceLimit)
        {
            tosserTransform.localScale = Vector3.zero;
        }        
    }

    private void ScaleBuddy()
    {
        if (currentDistance < buddyMaxDistanceLimit && currentDistance > 0)
        {
            // 5 / height held between 1 and 5, so it shrinks only between 1 m and 5 m.
            float newScale = 1 / currentDistance;
            buddyTransform.localScale = Vector3.one * buddyMinScaleLimit * newScale;
            buddyTransform.localScale = ClampVector(buddyTransform.localScale, 1, 5);
        }
        else if (currentDistance > buddyMaxDistanceLimit)
        {
            buddyTransform.localScale = Vector3.one * 1;
        }
    }

    Vector3 ClampVector(Vector3 vector, float min, float max)
    {
        float x = Mathf.Clamp(vector.x, min, max);
        float y = Mathf.Clamp(vector.y, min, max);
        float z = Mathf.Clamp(vector.z, min, max);
        return new Vector3(x, y, z);
    }

    private void IsAllowedToTap()
    {
        // A target of 7.5 gives a window of 0.075 to 3.75 m.
        float tapMin = nextDistance * 0.01f;
        float tapMax = nextDistance * 0.5f;

        if(currentDistance >= tapMin && currentDistance <= tapMax)
        {
            allowedToTap = true;
        }
        else
        {
            allowedToTap = false;
        }
    }

    private void IsAllowedToThrow()
    {

    }
}
