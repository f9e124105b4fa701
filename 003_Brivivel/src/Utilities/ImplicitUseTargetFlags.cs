using System;

namespace Brivivel.Utilities
{
    /// <summary>
    /// 暗黙的に使用されるとマークされるパーツを指定します。
    /// bit mask で指定されます。
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>Itself に等しい"既定の"フラグを設定します。</summary>
        Default = Itself,

        /// <summary>注釈が適用されているエンティティーを、暗黙的に使用されているとマークします。</summary>
        Itself = 1,

        /// <summary>注釈されているメンバーを、暗黙的に使用されているとマークします。結構多い。</summary>
        Members = 2,

        /// <summary>Members | Itself 同等。</summary>
        WithMembers = Itself | Members
    }
}
