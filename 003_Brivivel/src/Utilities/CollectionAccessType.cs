using System;

namespace Brivivel.Utilities
{
    /// <summary>
    /// コレクション属性システムで実行された操作の種別を表します。
    /// 複数の種類の操作を場合によっては同時に表現するために、ビット マスクで該当する種類を指定します。
    /// </summary>
    [Flags]
    public enum CollectionAccessType
    {
        /// <summary>
        /// データの操作が行われていないことを表します。
        /// </summary>
        None = 0,

        /// <summary>
        /// コレクションが読み取り対象として操作されたことを表します。
        /// </summary>
        Read = 1,

        /// <summary>
        /// 既存のコレクション コンテンツが操作されたことを表します。
        /// </summary>
        ModifyExistingContent = 2,

        /// <summary>
        /// コレクションのコンテンツが追加、除外、または変更されたことを表します。
        /// </summary>
        UpdatedContent = 6
    }
}
