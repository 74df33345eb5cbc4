using System; using System.Collections.Generic; using System.Linq; using System.Text;

namespace PELVELIN.BLL { public class QueryFilter { public int FilterId { get; set; } public int AccountId { get; set; } public int Status { get; set; } public bool IsPublic { get; set; } public int FilterTypeId { get; set; } public int EntityTypeId { get; set; } public string strDataOne { get; set; } public string strDataTwo { get; set; } public int intDataOne { get; set; } public int intDataTwo { get; set; } } }
