/*
 * Holds one saved text template. The provider reads Id from a lower-case id column and UserId from
 * the CreatedBy column.
 */
using System;

namespace PELVELIN.DAL
{
    public class TextTemplateContainer
    {
        public Int32 Id { get; set; }
        public Int32 AccountId { get; set; }
        public String TextName { get; set; }
        public String TextMessage { get; set; } 
        public Int32 UserId { get; set; }
    }
}
