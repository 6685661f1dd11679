/*
 * Event handler signature that carries DynamicSqlArgs along with the sender.
 */
namespace Quest.Toad.Db
{
    public delegate void DynamicSQLHandler(object sender, DynamicSqlArgs args);
}
