using UnityEngine;
using UnityEngine.UI;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Utility;
using Alrenix.Framework.Events;
using Alrenix.Framework.Interface;

/// <summary>
/// Shows the TotalCurrency stat and refreshes it whenever an "UpdateCurrency" event is sent.
/// </summary>
public class UICurrencyIngame : MonoBehaviour
{
    Text currencyText;
    NumbersUpdate numbersUpdate;

    StatValue value;

    // Use this for initialization
    void Start() 
    {
        SingletonClass<GameEventManager>.Instance.Subscribe("UpdateCurrency", UpdateText);     //Used to trigger UI update calls
        currencyText = GetComponent<Text>();
        numbersUpdate = GetComponent<NumbersUpdate>();
        value = Singleton<StatManager>.Instance.GetStatValue("TotalCurrency");  //Get the stored currency stat

        if (value.type == StatValue.StatValueType.Undefined)    //If it is a new person the stat will be none
        {
            // A missing stat counts as 0, so the reads below always get a number.
            value.SetValue(0);
        }

        currencyText.text = value.GetValue<int>().ToString();   //Set the starting value
        // Both the Text and NumbersUpdate start at the stored total, so the first update counts on
        // from that value.
        numbersUpdate.SetNumber(value.GetValue<int>());
    }

    void UpdateText(object sender, GameEventArgs args)  //Call to update vurrency on screen UI
    {
        value = Singleton<StatManager>.Instance.GetStatValue("TotalCurrency");  //Get the total from the saved stats for the in game currency
        if (value.type == StatValue.StatValueType.Undefined)    //Set a default value is brand new
        {
            value.SetValue(0);
        }

        numbersUpdate.SetNumber(value.GetValue<int>(), true);   //Call numbersUpdated function which adds the total that the player has to the count
    }

    private void OnDestroy()
    {
        // Removes the handler so no update reaches a destroyed object.
        SingletonClass<GameEventManager>.Instance.Unsubscribe("UpdateCurrency", UpdateText);
    }
}
