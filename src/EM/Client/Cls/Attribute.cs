/*
 * Declares Attribute as a subclass of CBase that adds no members of its own.
 */
using System;
using System.Data.OleDb;

namespace EM.Client.Cls
{
    #region 文章基类
    public class Attribute : CBase
    {
    }
    #endregion
}
