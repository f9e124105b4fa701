using System;

namespace Brivivel.Utilities
{
    /// <summary>
    /// 機能の使われ方の種別を表します。
    /// bitmask で指定されます。
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>Annotation の使われ方を未定義とします。</summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>アクセスされます。　フィールド / プロパティー、名前付きパラメーター、場合によっては明示的に指定されたバインディング フラグを付けた反射アクセス ([Newtonsoft.Json.JsonPropertyAttribute] で装飾されたプロパティーなど)</summary>
        Access = 1,

        /// <summary>値を割り当てます。フィールド、自動実装のプロパティー、名前付きパラメーター、または反射アクセス (場合によっては明示的に指定されたバインディング フラグを付ける場合があります)。</summary>
        Assign = 2,

        /// <summary>
        /// [Newtonsoft.Json.JsonObjectAttribute] のように、[UsedImplicitlyAttribute] で装飾された型で<see cref="ImplicitUseTargetFlags.WithMembers"/>が指定されたメンバーからアクセスされる型。
        /// xml ファイルなどのリソース ファイルからのデシリアライゼーションによって暗黙的に発行される可能性および/またはコードから型フィールド - メンバー フィールド型で値が割り当てられたことをマークしない。<see cref="ImplicitUseTargetFlags.Members"/>はこの宣言によって暗黙的に含まれるため、アクセス / 派生したフィールドは、プロパティーによってアクセスされたものとしてマークされます。
        /// 型の新しいインスタンス。
        /// 型のコンストラクターに許容される引数のタイプの数とタイプは、この宣言を満たします。
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,

        /// <summary>
        /// InstantiatedWithFixedConstructorSignatureと同じですが、コンストラクターの署名は制限されていません。
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8
    }
}
