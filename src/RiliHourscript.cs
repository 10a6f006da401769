/*
 * Hour picker opened by CreateActivityScript for its start and end hour fields. One cell per hour
 * of the day; clicking one writes it into the field as hour:00 (e.g. 9:00, the form
 * TimeToolScript.TransformTime2 parses) and closes the picker.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RiliHourscript : MonoBehaviour
{
    public List<Text> hourTextList;

    Text hourText;

    public void SetData(Text hourText)
    {
        this.hourText = hourText;
        for (int i = 0; i < hourTextList.Count; i++)
        {
            hourTextList[i].text = i + ":00";
        }
    }

    public void hourClick(int hour)
    {
        hourText.text = hour + ":00";
        Destroy(gameObject);
    }
}
