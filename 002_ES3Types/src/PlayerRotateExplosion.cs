/*
 * Explosion that changes the current player's rotate factor. Depending on SetFactorType, it
 * replaces the factor with PlayerRotateFactor, adds PlayerRotateFactor to it, or multiplies it by
 * PlayerRotateFactor. Nothing happens when there is no current player.
 */
using UnityEngine;

public class PlayerRotateExplosion : Explosion
{
    public enum ESetFactorType
    {
        Multiple,
        Add,
        Set
    }

    public ESetFactorType SetFactorType;
    /// <summary>
    /// With the default -1 and Multiple, the factor's sign flips; for example, 1.5 becomes -1.5.
    /// </summary>
    public float PlayerRotateFactor = -1.0f;

    protected override void OnTrigger()
    {
        if (MainScene.Instance.CurrentPlayer != null)
        {
            float currFactor = MainScene.Instance.CurrentPlayer.RotateFactor;
            if (SetFactorType == ESetFactorType.Set)
            {
                MainScene.Instance.CurrentPlayer.SetRotateFactor(PlayerRotateFactor);
            }
            else if (SetFactorType == ESetFactorType.Add)
            {
                MainScene.Instance.CurrentPlayer.SetRotateFactor(currFactor + PlayerRotateFactor);
            }
            else if(SetFactorType == ESetFactorType.Multiple)
            {
                MainScene.Instance.CurrentPlayer.SetRotateFactor(currFactor * PlayerRotateFactor);
            }
        }
    }
}
