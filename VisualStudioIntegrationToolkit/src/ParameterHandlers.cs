/*
 * Declares two plain data holders with public string fields: one holds two password strings that
 * start empty, and the other holds ten numbered string fields.
 */
namespace SolvoTro.VisualStudioIntegrationToolkit
{
    public class ParameterHandlerClassPassword
    {
        public string InPassword = "";
        public string OutPassword = "";
    }

    public class ParameterHandlerClassExecute
    {
        /// <summary>
        /// Unlike the password fields, these have no initializer, so each starts as null until it
        /// is assigned.
        /// </summary>
        public string INOUT_Parameter1;
        public string INOUT_Parameter2;
        public string INOUT_Parameter3;
        public string INOUT_Parameter4;
        public string INOUT_Parameter5;
        public string INOUT_Parameter6;
        public string INOUT_Parameter7;
        public string INOUT_Parameter8;
        public string INOUT_Parameter9;
        public string INOUT_Parameter10;
    }
}
