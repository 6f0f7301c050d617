/*
 * Tilts a wheel's arrow while another 2D collider stays in its trigger, with isTrigged marking the
 * contact. When the collider leaves, it plays a click and tweens the arrow from -40 degrees back
 * upright.
 */
using UnityEngine;
using System.Reflection;

[Obfuscation(Exclude = true)]
class FortuneArrowHandler : MonoBehaviour
{
	internal bool isTrigged = false;
    public Transform arrowSprite;

    private void OnTriggerStay2D(Collider2D other)
    {
		isTrigged = true;

        Vector3 arrow_screen_pos = UICamera.mainCamera.WorldToScreenPoint(arrowSprite.position);

        // Only a collider at or left of the arrow on screen tilts it; the angle from straight down
        // becomes a negative z rotation.
        if(UICamera.mainCamera.WorldToScreenPoint(other.transform.position).x <= arrow_screen_pos.x)
        {
            float angle = Vector2.Angle(Vector3.down,Vector3.Normalize(other.transform.position - arrowSprite.position));
            arrowSprite.localEulerAngles = new Vector3(0,0,-angle);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
		isTrigged = false;

        SoundManager.PlayFX("wheel_click", true, 0.94f, 1.0f);

        TweenRotation tween_rot = TweenRotation.Begin(arrowSprite.gameObject, 0.3f, Quaternion.identity);
        tween_rot.from = new Vector3(0,0,-40);
    }
}
