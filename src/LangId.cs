/*
 * Lists language codes; OO comes first, so it is the enum's default value 0.
 */
using UnityEngine;

public enum LangId
{
    OO,
    EN,
    FR,
    DE,
    IT,
    ES
}
