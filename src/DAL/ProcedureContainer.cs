/*
 * Plain data holders for procedures and their mapping strings. ProcedureProvider's reader helpers
 * fill them from database rows, and its abstract save and retrieve methods take and return them.
 * ProcedureContainer is built through one of two constructors, one of which turns an integer
 * deletion flag into a bool. The three mapping containers are filled by setting properties after
 * construction. None of the types validates its values or holds shared state.
 */
using System;


namespace PELVELIN.DAL
{
    #region ProcedureContainer class

    public class ProcedureContainer
    {
        #region Public Properties

        public int ProcedureId { get; set; }
        public int AccountId { get; set; }
        public String Name { get; set; }
        public int MedicalFieldId { get; set; }
        public String MedicalFieldName { get; set; }
        public bool IsVerified { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Neither constructor sets SurgeryIds or ConsultIds, and the provider's procedure reader
        /// does not set them either, so they stay null until a caller assigns them.
        /// </summary>
        public string SurgeryIds { get; set; }
        public string ConsultIds { get; set; }

        #endregion Public Properties

        public ProcedureContainer() { }

        /// <summary>
        /// Leaves AccountId at 0, so use the other overload when the account must be kept.
        /// </summary>
        public ProcedureContainer(int procedureId, string name, int medicalFieldId, string medicalFieldName, bool isVerfied, bool isDeleted)
        {
            ProcedureId = procedureId;
            Name = name;
            MedicalFieldId = medicalFieldId;
            MedicalFieldName = medicalFieldName;
            IsVerified = isVerfied;
            IsDeleted = isDeleted;
        }

        /// <summary>
        /// Chosen when seven arguments are passed with an int last; the provider's procedure reader
        /// uses this overload.
        /// </summary>
        public ProcedureContainer(int accountId, int procedureId, string name, int medicalFieldId, string medicalFieldName, bool isVerfied, int isDeleted)
        {
            AccountId = accountId;
            ProcedureId = procedureId;
            Name = name;
            MedicalFieldId = medicalFieldId;
            MedicalFieldName = medicalFieldName;
            IsVerified = isVerfied;
            // Only exactly 1 counts as deleted: 1 gives true, while 0, 2 or -1 all give false.
            IsDeleted = isDeleted == 1;
        }
    }

    #endregion ProcedureContainer class

    public class ProcedureMappingContainer
    {
        #region Public Properties

        public int Id { get; set; }
        public int AccountId { get; set; }
        public int ProcedureId { get; set; }
        public string MappingString { get; set; }

        public string ProcedureName { get; set; }
        /// <summary>
        /// The provider's mapping readers never set Selected, so it stays false unless a caller
        /// sets it.
        /// </summary>
        public bool Selected { get; set; }
        #endregion Public Properties
    }

    public class ProcedureTypeMappingContainer
    {
        #region Public Properties

        public int AccountId { get; set; }
        public string MappingString { get; set; }
        public int MappingTypeId { get; set; }

        #endregion Public Properties
    }


    public class ProcedureTypeOutboundMappingContainer
    {
        #region Public Properties
        public int Id { get; set; }
        public int AccountId { get; set; }
        public int ProcedureId { get; set; }
        public string ProcedureName { get; set; }
        public string MappingString { get; set; }
        /// <summary>
        /// Unlike the integer Id, MappingStringId is text, and the provider reads it from its own
        /// column, separate from MappingString.
        /// </summary>
        public string MappingStringId { get; set; }
        public int AppointmentTypeId { get; set; }
        public bool Selected { get; set; }

        #endregion Public Properties
    }
}
