/*
 * Four condition kinds with explicit values 0 to 3.
 */
namespace Brivivel.Utilities
{
    /// <summary>
    /// [AssertionCondition] 属性の条件種別を指定する列挙型です。
    /// </summary>
    public enum AssertionConditionType
    {
        IS_TRUE = 0,
        IS_FALSE = 1,
        IS_NULL = 2,
        IS_NOT_NULL = 3,
    }
}
