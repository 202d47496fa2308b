/*
 * Declares four option enums: exception kind, recurrence handling, message format and message
 * priority, all using default numbering.
 */
namespace VirtualMailer
{
    internal enum ExcpetionType
    {
        Range_Exception,
        Single_Exception
    }

    internal enum RecurrenceExecuteTypeEnum
    {
        Automatically_Execute_Campaingn,
        Display_Reminder_Before_Execution
    }

    internal enum MessageFormatEnum
    {
        HTML,
        PlainText
    }

    internal enum MessagePriorityEnum
    {
        /// <summary>
        /// Numbering starts at zero, so Low is 0, Normal 1 and High 2 when cast to int.
        /// </summary>
        Low,
        Normal,
        High
    }
}
