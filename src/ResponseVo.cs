/*
 * A list reply wrapped as {"list": [...]}, since JsonUtility cannot read a bare top-level array.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ResponseVo<T>
{
    public List<T> list;
}
