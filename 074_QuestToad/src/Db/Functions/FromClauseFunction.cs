namespace Quest.Toad.Db.Functions {
   /// <summary>
   /// Function to be replaced with FROM clause for select function toolbars if from clause is not already specified. 
   /// </summary>
   public sealed class FromClauseFunction : SqlFunction {
      /// <summary>
      /// Placeholder constant string to be placed to for instance SQL Dom statements
      /// </summary>
      public const string Placeholder = "{{FromClause}}";

      /// <summary>
      /// Private so instances come only from Init; the base constructor registers the function
      /// under the name "FromClause".
      /// </summary>
      private FromClauseFunction()
         : base("FromClause") {
      }

      /// <summary>
      /// A call left unreplaced becomes an empty string, so no FROM text is added.
      /// </summary>
      override public string ImplementCall(Connection conn, string function, string par) {
         return string.Empty;
      }

      override public string DescribeCall(string function) {
         return Util.Global.GetString(typeof(FromClauseFunction), "Placeholder for 'FROM' clause. Replaced with nothing if not already replaced.");
      }

      public static void Init()
      {
          // Only the constructor matters; the instance is not kept here.
          new FromClauseFunction();
      }
   }
}
