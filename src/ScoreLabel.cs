/*
 * Floats a "+score" label up from a world position while fading it out, keeping it turned toward
 * the camera against the current planet's surface. Show resets the progress and restarts the
 * ShowUpdate coroutine. That coroutine fades the panel in over half a second, then for TTL seconds
 * drifts it five units along its own up axis while fading it out. RotateTowardCamera runs on every
 * frame of both phases.
 */
using UnityEngine;
using System.Collections;

public class ScoreLabel : MonoBehaviour
{
    public UIPanel scorePanel;
    public UILabel scoreLabel;
    public Transform graphicsHolder;
    /// <summary>
    /// Length in seconds of the rise-and-fade phase that follows the fade-in.
    /// </summary>
    public float TTL = 3.0f;

    private float lerp;
    private Color wantedColor, startColor;

    private Transform _cachedTransform;
    private Transform _scoreLabelTransform;
    Camera cachedCamera;
    bool isUpdating = false;
    float currentTTL;

    #region Unity events

    void Awake()
    {
        if (scorePanel == null)
            scorePanel = GetComponent<UIPanel>();

        if (scoreLabel == null )
            scoreLabel = GetComponentInChildren<UILabel>();

        _cachedTransform = transform;
        _scoreLabelTransform = scoreLabel.transform;
    }

    #endregion

    #region Public

    public void Show(Vector3 vPosition, string score)
    {
        isUpdating = true;

        currentTTL = 0f;

        // Stopping the running coroutine lets a repeated Show restart the animation instead of two
        // coroutines writing position and alpha at once.
        StopAllCoroutines();

        StartCoroutine(ShowUpdate(vPosition, score));
    }

    public void OnDisable()
    {
        StopAllCoroutines();
    }

    #endregion

    #region Events

    void OnDestroy()
    {
    }

    #endregion

    #region Private

    IEnumerator ShowUpdate(Vector3 vPosition, string score)
    {
        scoreLabel.text = "+" + score ;
        _cachedTransform.position = vPosition;
        
        float timeToBringVisible = 0;

        while (timeToBringVisible < 1)
        {
            // Dividing by 0.5 makes the value reach 1 after about half a second, roughly 30 frames
            // at 60 fps.
            timeToBringVisible += Time.deltaTime / 0.5f;
            scorePanel.alpha = Mathf.Lerp(0f, 1f, timeToBringVisible);

            RotateTowardCamera();
            yield return null;
        }

        while (currentTTL < 1.0f)
        {
            currentTTL += Time.deltaTime / TTL;

            RotateTowardCamera();

            // The target is rebuilt each frame because RotateTowardCamera keeps changing the up
            // axis. The lerp always starts from the original vPosition, not from the current
            // position.
            Vector3 vAdd = vPosition + _cachedTransform.up * 5;

            _cachedTransform.position = Vector3.Lerp(vPosition, vAdd, currentTTL);

            if (scorePanel != null)
                scorePanel.alpha = Mathf.Lerp(1f, 0f, currentTTL);

            yield return null;
        }

        isUpdating = false;
    }

    void RotateTowardCamera()
    {
        if (SessionManager .Instance == null || Camera .main == null )
            return;

        Planet curPlanet = SessionManager.Instance.CurrentPlanet;

        if (curPlanet)
        {
            // Up is set to the planet's outward direction at the label's position before the
            // graphics are turned.
            _cachedTransform.up = curPlanet.GetDirectionFromCenter(_cachedTransform.position);
            Vector3 direction = Camera.main.transform.position - _cachedTransform.position;
            direction.Normalize();

            // The first rotation points the graphics' back toward the camera. The second rolls it
            // so its up matches the planet-outward up.
            graphicsHolder.rotation = Quaternion.FromToRotation(-graphicsHolder.forward, direction) * graphicsHolder.rotation;
            graphicsHolder.rotation = Quaternion.FromToRotation(graphicsHolder.up, _cachedTransform.up) * graphicsHolder.rotation;
        }
    }
    #endregion
}
