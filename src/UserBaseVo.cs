/*
 * A user's public account data: nickname, avatar, uuid and balance in cents.
 */
using System;

[Serializable]
public class UserBaseVo
{
    public int uuid;
    public string nickname;
    public string headIconPath;
    public long money;
}
