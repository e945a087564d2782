/*
 * Holds the title, description and icon for one message queued on the rewards screen.
 */
using System;
using UnityEngine;

[Serializable]
public class RewardMessage {
    public string _title;
    public string _description;
    public Sprite _ImageSprite;

    public RewardMessage(string title, string description, Sprite image)
    {
        _title = title;
        _description = description;
        _ImageSprite = image;   
    }
}
