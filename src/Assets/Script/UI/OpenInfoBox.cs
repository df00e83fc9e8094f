/*
 * Each pointer click flips the open flag, and every frame the child container's scale eases toward
 * full size when open or zero when closed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OpenInfoBox : MonoBehaviour, IPointerClickHandler
{
    public RectTransform container;
    public bool isOpen;
	// Use this for initialization
	void Start ()
    {
        container = transform.FindChild("InfoBoxContainer").GetComponent<RectTransform>();

        isOpen = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
        Vector3 targetScale = container.localScale;
        // Each frame covers Time.deltaTime * 12 of the remaining gap, which is 0.2 at 60 fps, so a
        // scale of 1 eases to 0.8, then 0.64.
        targetScale.y = Mathf.Lerp(targetScale.y, isOpen ? 1 : 0, Time.deltaTime * 12f);
        targetScale.x = Mathf.Lerp(targetScale.x, isOpen ? 1 : 0, Time.deltaTime * 12f);
        container.localScale = targetScale;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(isOpen)
        {
            isOpen = false;
        }
        else
        {
            isOpen = true;
        }
    }
}
