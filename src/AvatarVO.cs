/*
 * Serializable record with no fields, so any JSON parsed into it leaves it empty.
 */
using System;

[Serializable]
public class AvatarVO {
}
