/*
 * Each frame, moves the panel toward its shown or hidden anchor according to the static
 * BuildManager.checkClick, and shows the shop only while the panel hides.
 */
using UnityEngine;


public class UpdateAndSellMove : MonoBehaviour
{
    [Header ("Vị trí Ẩn panel update")]
    public RectTransform posObjectHide;
    [Header ("Vị trí hiển thị panel")]
    public RectTransform posObjectDisplay;
    [Header ("Tốc độ hiển thị panel")]
    public float speedPanel;
    [Header ("Khi updateAndSellUI hiện thì ẩn shopUI")]
    public ShopManager ShopUI;





   
   
    

    // Update is called once per frame
    void Update()
    {
        if (BuildManager.checkClick == false)
        {   
            ShopUI.gameObject.SetActive(false);
            _DisPlayUpdateAndSell();
        }
        if (BuildManager.checkClick == true)
        {
            
            ShopUI.gameObject.SetActive(true);
            _HideUpdateAndSell();
        }
    }
    
    
    
    
    
    public void _DisPlayUpdateAndSell()
    {
        // Only the y coordinate is tested, so the panel can pass the anchor by up to one frame's
        // step before stopping.
        if (transform.position.y >= posObjectDisplay.position.y)
        {
            return;
        }

        // Only x and y are kept; the negated direction moves the panel toward the anchor at
        // speedPanel units per second.
        Vector2 dir = transform.position - posObjectDisplay.position;

        transform.Translate(dir.normalized * -speedPanel * Time.deltaTime, Space.World);
    }
    public void _HideUpdateAndSell()
    {
        if (transform.position.y <= posObjectHide.position.y)
        {
            return;
        }
        
        Vector2 dir = transform.position - posObjectHide.position;

        transform.Translate(dir.normalized * -speedPanel * Time.deltaTime, Space.World);
    }
}
