/*
 * Writes a fixed string into a Text box whenever the event system selects this element.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonSelectedText : MonoBehaviour, ISelectHandler
{
    [SerializeField] private string sceneText;
    [SerializeField] private Text textBox;


    public void OnSelect(BaseEventData eventData)
    {
        textBox.text = sceneText;
    }
}
