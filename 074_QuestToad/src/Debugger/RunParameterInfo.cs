using System;
using System.Data;


namespace Quest.Toad.Debugger
{
    /// <summary>
    /// Holds metadata information of a run parameter
    /// </summary>
    public class RunParameterInfo
    {
        private readonly IDataParameter _parameter;
        private string _userDefinedTypeName;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameter">The parameter</param>
        public RunParameterInfo(IDataParameter parameter)
        {
            // The parameter is required and fixed for the life of the object.
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            _parameter = parameter;
        }

        /// <summary>
        /// Gets the parameter
        /// </summary>
        public IDataParameter Parameter
        {
            get { return _parameter; }
        }

        /// <summary>
        /// Gets or sets the name of the user defined type (used in Oracle)
        /// </summary>
        public string UserDefinedTypeName
        {
            get { return _userDefinedTypeName; }
            set { _userDefinedTypeName = value; }
        }
    }
}
