/*
 * Starts an in-app purchase when a buy button is clicked, taking the product id from the button's
 * object name.
 */
using UnityEngine;
using System;
using System.Reflection;

[Obfuscation(ApplyToMembers = true, Exclude = true)]
public class BuyButtonCommands : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    public void on_click ()
    {
        // Only objects whose names start with "Button (buy)" buy anything; the text after the
        // first underscore becomes the id, e.g. "Button (buy)_small" purchases "pack_small".
        if(name.StartsWith("Button (buy)")) {
            string[] parts = name.Split('_');
            OpenIABSlots.purchaseProduct("pack_" + parts[1]);
        }
    }
}
