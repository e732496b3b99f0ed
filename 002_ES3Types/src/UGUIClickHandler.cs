using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns pointer clicks on a UI object into an event: the clicked object, then the pointer data.
/// </summary>
public class UGUIClickHandler : MonoBehaviour, IPointerClickHandler
{
    public GameEventArg2<GameObject, PointerEventData> OnClick = new GameEventArg2<GameObject, PointerEventData>();

    public static UGUIClickHandler Get(Transform tran)
    {
        return tran.gameObject.GetMissingComponent<UGUIClickHandler>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnClick.Invoke(gameObject, eventData);
    }
}
