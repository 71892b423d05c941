/*
 * Skins a crab for one player. SetSprites takes the CrabSpriteSet at the given index from the
 * inspector list, gives each sprite to every renderer of the matching part, and tints the arm
 * renderers with the set's colour. The callers shown pass either a faction value or the game's
 * winner.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrabSpritesSelector : MonoBehaviour
{
    /// <summary>
    /// One player's look: one sprite per body part, shared by all renderers of that part, plus a
    /// colour for the arms, which get no sprite.
    /// </summary>
    [System.Serializable]
    public class CrabSpriteSet
    {
        public Sprite leftEye;
        public Sprite rightEye;
        public Sprite eyeStalk;
        public Sprite body;
        public Sprite upperClaw;
        public Sprite lowerClaw;
        public Sprite lowerLeg1;
        public Sprite upperLeg1;
        public Sprite lowerLeg2;
        public Sprite upperLeg2;
        public Color armColor;
    }

    [Header( "Sprite References" )]
    [SerializeField] //List of Sprite sets can be added to the list in the inspector as all the sprites are public
    private List<CrabSpriteSet> playerSpriteSets;
    [Header( "Sprite Renderers" )] //SpriteRenderers associated with each of the sprites
    public SpriteRenderer leftEye;
    public SpriteRenderer rightEye;
    public List<SpriteRenderer> eyeStalks;
    public SpriteRenderer body;
    public List<SpriteRenderer> upperClaws;
    public List<SpriteRenderer> lowerClaws;
    public List<SpriteRenderer> lowerLeg1s;
    public List<SpriteRenderer> upperLeg1s;
    public List<SpriteRenderer> lowerLeg2s;
    public List<SpriteRenderer> upperLeg2s;
    public List<SpriteRenderer> arms;

    //Called by the CrabAppearenceHandler whenever a sprite change is required
    public void SetSprites( int playerIndex )
    {
        // The index must lie within playerSpriteSets; an out-of-range index throws before any
        // renderer changes.
        var set = playerSpriteSets[playerIndex];
        leftEye.sprite = set.leftEye;
        rightEye.sprite = set.rightEye;
        body.sprite = set.body;

        foreach( var r in eyeStalks )
        {
            r.sprite = set.eyeStalk;
        }

        foreach( var r in upperClaws )
        {
            r.sprite = set.upperClaw;
        }

        foreach( var r in lowerClaws )
        {
            r.sprite = set.lowerClaw;
        }

        foreach( var r in lowerLeg1s )
        {
            r.sprite = set.lowerLeg1;
        }

        foreach( var r in upperLeg1s )
        {
            r.sprite = set.upperLeg1;
        }

        foreach( var r in lowerLeg2s )
        {
            r.sprite = set.lowerLeg2;
        }

        foreach( var r in upperLeg2s )
        {
            r.sprite = set.upperLeg2;
        }

        foreach( var r in arms )
        {
            r.color = set.armColor;
        }
    }
}
