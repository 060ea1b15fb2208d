namespace VelleZo
{
    /// <summary>
    /// 全キーに対するデリゲート
    /// </summary>
    public delegate void TEventHandler(object sender, TEventArgs e);
}
