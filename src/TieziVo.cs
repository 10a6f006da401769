/*
 * A post row of the collection list's post handler, which only counts the rows.
 */
using System;

[Serializable]
public class TieziVo
{
}
