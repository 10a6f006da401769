/*
 * A post row of the collection and red-packet lists; the lists only count the rows.
 */
using System;

[Serializable]
public class TieziVo
{
}
