/*
 * Fills the upgrade-and-sell panel from the selected Node and forwards button presses to it.
 * _GetSelectNode must run first, because every method dereferences node.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class UpdateAndSell : MonoBehaviour
{
    private Node node;
    public static bool pressUpdate = false;
    public Text NameTurret;
    [Header ("Số Tiền cần để Updage")]
    public Text CoinUpdage;
    [Header ("Số Tiền nhận được khi bán Turret")]
    public Text CoinSell;
   








    public void _GetSelectNode(Node _node)
    {
        node = _node;
        _GetCointUpdage();
        _GetCoinSell();
        _GetNameTurret();
    }

    public void _PressSellButton()
    {
        node._SellTurret();
       
    }
    public void _PressUpdageButton()
    {
        node._UpdageTurret();
        if(pressUpdate == false)
        {
            // Set on the first upgrade, and nothing shown resets it.
            pressUpdate = true;
        }
        // Prices are refreshed because the upgrade changes the node's totals.
        _GetCoinSell();
        _GetCointUpdage();
    }

    
    public void _GetCointUpdage()
    {
        if (node.MaxUpdageTurret == true)
        {
            CoinUpdage.text = "MaxUpdate";
        }  
        else
        {
            // A zero upgrade price falls back to the blueprint's coinUpdate, shown without "$".
            if (node.CointUpdate == 0)
            {
                CoinUpdage.text = node.turetUpdage.coinUpdate.ToString();
            }
            else
            {
                CoinUpdage.text = node.CointUpdate.ToString() + "$";
            }

            
            
        }
        
    }
    public void _GetCoinSell()
    {
        // Integer division: a total of 75 shows "37$".
        CoinSell.text = (node.CointTotal/2).ToString() + "$";
    }
    public void _GetNameTurret()
    {
        NameTurret.text = node.turetUpdage.nameTuret;
    }
}
