/*
 * Calendar opened by CreateActivityScript for one of its date fields. It shows one month as a grid
 * of day cells, seven to a row starting on Sunday; clicking a day writes it into the field as
 * year/month/day (e.g. 2024/5/7, the form TimeToolScript.TransformTime2 parses) and closes the
 * calendar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Riliscript : MonoBehaviour
{
    public Text monthText;
    public List<Text> dayTextList;

    Text dateText;
    DateTime month;

    /// <summary>
    /// Opens on the month of the date already in the field.
    /// </summary>
    public void SetData(Text dateText)
    {
        this.dateText = dateText;
        string[] date = dateText.text.Split('/');
        month = new DateTime(int.Parse(date[0]), int.Parse(date[1]), 1);
        showMonth();
    }

    public void lastMonthClick()
    {
        month = month.AddMonths(-1);
        showMonth();
    }

    public void nextMonthClick()
    {
        month = month.AddMonths(1);
        showMonth();
    }

    void showMonth()
    {
        monthText.text = month.Year + "年" + month.Month + "月";
        int firstCell = (int)month.DayOfWeek;
        int days = DateTime.DaysInMonth(month.Year, month.Month);
        for (int i = 0; i < dayTextList.Count; i++)
        {
            int day = i - firstCell + 1;
            dayTextList[i].text = day >= 1 && day <= days ? day.ToString() : string.Empty;
        }
    }

    /// <summary>
    /// index is the cell's place in dayTextList; the empty cells before and after the month do
    /// nothing.
    /// </summary>
    public void dayClick(int index)
    {
        if (dayTextList[index].text == string.Empty)
        {
            return;
        }
        dateText.text = month.Year + "/" + month.Month + "/" + dayTextList[index].text;
        Destroy(gameObject);
    }
}
