using UnityEngine;

/// <summary>
/// Every button's pressed look and click sound; the sound is the AudioSource on the button's own
/// object and plays only while SFX is on.
/// </summary>
public class BtnMng : MonoBehaviour
{
    public void Pressed()
    {
        this.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

        if (SoundMng.SFX_Enable)
        {
            AudioSource clickSound = this.GetComponent<AudioSource>();
            if (clickSound != null)
                clickSound.Play();
        }
    }

    public void Release()
    {
        this.transform.localScale = new Vector3(1f, 1f, 1f);
    }
}
