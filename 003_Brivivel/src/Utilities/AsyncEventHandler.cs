using System;
using System.Threading.Tasks;

namespace Brivivel.Utilities
{
    /// <summary>
    /// 非同期で実行するすイベントハンドラです。
    /// </summary>
    /// <param name="sender">イベント発生元のオブジェクト。</param>
    /// <param name="e">イベントデータを格納している EventArgs。</param>
    public delegate Task AsyncEventHandler(object sender, EventArgs e);
}
