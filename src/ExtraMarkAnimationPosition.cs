/*
 * Holds inspector-set references: a mark type, a target sprite and a parent transform.
 */
using UnityEngine;
using System.Reflection;

[Obfuscation(Exclude = true)]
public class ExtraMarkAnimationPosition : MonoBehaviour {

    public EExtraMarkType mark_type;
    public UISprite target_sprite;

    public Transform parent_sprite;
    
    private void Awake()
    {
    }
}
