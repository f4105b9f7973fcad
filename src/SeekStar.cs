/*
 * Shows the hide and seek point as a row of stars. Enabling syncs every star to HideSeek.Point,
 * and each PointChanged event lights the star for the new point with a focus effect and a sound.
 */
using UnityEngine;

public class SeekStar : MonoBehaviour
{
    public GameObject[] stars;
    public ParticleSystem[] normals;
    public EffectController focus;

    protected void OnEnable()
    {
        InitPoint();
        HideSeek.PointChanged += OnPointChanged;
    }

    protected void OnDisable()
    {
        HideSeek.PointChanged -= OnPointChanged;
    }

    void OnPointChanged()
    {
        if (HideSeek.Point < 1)
        {
            return;
        }

        // Point 3 lights stars[2], and points beyond the array reuse the last star.
        int index = Mathf.Clamp(HideSeek.Point - 1, 0, stars.Length - 1);
        stars[index].SetActive(true);
        normals[index].Stop(true);
        focus.transform.localPosition = stars[index].transform.localPosition;
        focus.Play(true, 2f, 1f, 0f);
        AudioTools.PlayAudio(55, true);
    }

    void InitPoint()
    {
        int star = Mathf.Min(stars.Length, HideSeek.Point);
        for (int i = 0; i < star; ++i)
        {
            stars[i].SetActive(true);
            normals[i].Stop(true);
        }
        // Stars from the point onward are hidden, with their idle particles playing.
        for (; star < stars.Length; ++star)
        {
            stars[star].SetActive(false);
            normals[star].Play(true);
        }
    }
}
