/*
 * Edits a campaign's schedule and recurrence pattern in a dialog and writes the result back onto
 * the Campaign object held in EditCampaign. On load it fills the drop-down lists and derives
 * defaults from the first-occurrence date. It then decodes the stored codes (RecurValue with
 * Recur0, Recur1, Recur2, RecurDays, RecurOffset, RecurTimes and RecurEnd) into the controls, and
 * OK validates and encodes the controls back into the same codes. FormIsLoading keeps the toggle
 * and selection handlers quiet until the defaults are in place; after that, checking a pattern
 * radio shows its panel and enables or disables the range, offset and exception controls.
 * Recurrence exceptions work differently: the add and delete buttons write them to the database at
 * once and mirror each change in EditCampaign.RecurrenceExceptions before the grid is rebuilt.
 */
using System;
using System.Linq;
using Microsoft.VisualBasic;
using Telerik.WinControls.UI;
using TelerikHelper = VirtualMailer.Helpers.TelerikGridHelper;
using VirtualMailer.Helpers;

namespace VirtualMailer
{
    public partial class frmCampaignRecurrence : Telerik.WinControls.UI.RadForm
    {
        public frmCampaignRecurrence()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The campaign being edited. Load reads its fields without a null check, so the caller
        /// must assign it before the form is shown. OK writes the chosen settings back into this
        /// same object.
        /// </summary>
        internal Campaign EditCampaign { get; set; }
        /// <summary>
        /// True until Load has filled the lists and set defaults. While it is set,
        /// comboRange_SelectedIndexChanged, ChangeRecurrenceType and
        /// chkRangeException_ToggleStateChanged return at once, so the default assignments don't
        /// toggle panels. chkOffset_ToggleStateChanged has no such check.
        /// </summary>
        private bool FormIsLoading = true;

        /// <summary>
        /// Fills the lists and sets defaults from the current time or the stored start. It derives
        /// the weekly, monthly and yearly defaults from the first-occurrence date, then clears
        /// FormIsLoading, selects None and decodes the stored pattern over those defaults.
        /// </summary>
        private void frmCampaignRecurrence_Load(object sender, EventArgs e)
        {
            // The seven weekday boxes are numbered 1 (Sunday) to 7 (Saturday). This is the
            // numbering DateAndTime.Weekday returns with FirstDayOfWeek.Sunday, and the one
            // RecurDays stores as digits.
            this.chkWeeklyday1.Text = DayOfWeek.Sunday.ToString();
            this.chkWeeklyday2.Text = DayOfWeek.Monday.ToString();
            this.chkWeeklyday3.Text = DayOfWeek.Tuesday.ToString();
            this.chkWeeklyday4.Text = DayOfWeek.Wednesday.ToString();
            this.chkWeeklyday5.Text = DayOfWeek.Thursday.ToString();
            this.chkWeeklyday6.Text = DayOfWeek.Friday.ToString();
            this.chkWeeklyday7.Text = DayOfWeek.Saturday.ToString();


            this.comboMonthlyOccurrence.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            // The rest of the form stores item values, not indexes. First to Fourth are 1 to 4 and
            // Last is 0, so Last sits at index 4 but has value 0.
            this.comboMonthlyOccurrence.Items.Add(new RadListDataItem("First", 1));
            this.comboMonthlyOccurrence.Items.Add(new RadListDataItem("Second", 2));
            this.comboMonthlyOccurrence.Items.Add(new RadListDataItem("Third", 3));
            this.comboMonthlyOccurrence.Items.Add(new RadListDataItem("Fourth", 4));
            this.comboMonthlyOccurrence.Items.Add(new RadListDataItem("Last", 0));

            this.comboMonthlyOccurrence.SelectedIndex = 0;


            this.comboMonthlyDay.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            // Values 1 to 7 are the weekdays from Sunday, matching DateAndTime.Weekday with a
            // Sunday start, so Load can select the first occurrence's weekday by value. Values 8
            // to 10 are the Day, Weekday and Weekend Day choices.
            this.comboMonthlyDay.Items.Add(new RadListDataItem(System.DayOfWeek.Sunday.ToString(), 1));
            this.comboMonthlyDay.Items.Add(new RadListDataItem(System.DayOfWeek.Monday.ToString(), 2));
            this.comboMonthlyDay.Items.Add(new RadListDataItem(System.DayOfWeek.Tuesday.ToString(), 3));
            this.comboMonthlyDay.Items.Add(new RadListDataItem(System.DayOfWeek.Wednesday.ToString(), 4));
            this.comboMonthlyDay.Items.Add(new RadListDataItem(System.DayOfWeek.Thursday.ToString(), 5));
            this.comboMonthlyDay.Items.Add(new RadListDataItem(System.DayOfWeek.Friday.ToString(), 6));
            this.comboMonthlyDay.Items.Add(new RadListDataItem(System.DayOfWeek.Saturday.ToString(), 7));
            this.comboMonthlyDay.Items.Add(new RadListDataItem("Day", 8));
            this.comboMonthlyDay.Items.Add(new RadListDataItem("Weekday", 9));
            this.comboMonthlyDay.Items.Add(new RadListDataItem("Weekend Day", 10));

            this.comboMonthlyDay.SelectedIndex = 0;


            // Uses the same occurrence values as the monthly list: 1 to 4, and 0 for Last.
            this.comboYearlyOccurrence.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.comboYearlyOccurrence.Items.Add(new RadListDataItem("First", 1));
            this.comboYearlyOccurrence.Items.Add(new RadListDataItem("Second", 2));
            this.comboYearlyOccurrence.Items.Add(new RadListDataItem("Third", 3));
            this.comboYearlyOccurrence.Items.Add(new RadListDataItem("Fourth", 4));
            this.comboYearlyOccurrence.Items.Add(new RadListDataItem("Last", 0));

            this.comboYearlyOccurrence.SelectedIndex = 0;


            // Uses the same day codes as the monthly day list, 1 to 10.
            this.comboYearlyDay.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.comboYearlyDay.Items.Add(new RadListDataItem(System.DayOfWeek.Sunday.ToString(), 1));
            this.comboYearlyDay.Items.Add(new RadListDataItem(System.DayOfWeek.Monday.ToString(), 2));
            this.comboYearlyDay.Items.Add(new RadListDataItem(System.DayOfWeek.Tuesday.ToString(), 3));
            this.comboYearlyDay.Items.Add(new RadListDataItem(System.DayOfWeek.Wednesday.ToString(), 4));
            this.comboYearlyDay.Items.Add(new RadListDataItem(System.DayOfWeek.Thursday.ToString(), 5));
            this.comboYearlyDay.Items.Add(new RadListDataItem(System.DayOfWeek.Friday.ToString(), 6));
            this.comboYearlyDay.Items.Add(new RadListDataItem(System.DayOfWeek.Saturday.ToString(), 7));
            this.comboYearlyDay.Items.Add(new RadListDataItem("Day", 8));
            this.comboYearlyDay.Items.Add(new RadListDataItem("Weekday", 9));
            this.comboYearlyDay.Items.Add(new RadListDataItem("Weekend Day", 10));

            this.comboYearlyDay.SelectedIndex = 0;


            this.comboYearlyMonthSpecific.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            // Month names come from the current culture. The values are month numbers 1 to 12,
            // which IsValidToSave compares against 2, 4, 6, 9 and 11.
            this.comboYearlyMonthSpecific.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(1), 1));
            this.comboYearlyMonthSpecific.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(2), 2));
            this.comboYearlyMonthSpecific.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(3), 3));
            this.comboYearlyMonthSpecific.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(4), 4));
            this.comboYearlyMonthSpecific.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(5), 5));
            this.comboYearlyMonthSpecific.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(6), 6));
            this.comboYearlyMonthSpecific.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(7), 7));
            this.comboYearlyMonthSpecific.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(8), 8));
            this.comboYearlyMonthSpecific.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(9), 9));
            this.comboYearlyMonthSpecific.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(10), 10));
            this.comboYearlyMonthSpecific.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(11), 11));
            this.comboYearlyMonthSpecific.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(12), 12));

            this.comboYearlyMonthSpecific.SelectedIndex = 0;


            // Uses the same month-number values as the fixed-date month list.
            this.comboYearlyMonth.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.comboYearlyMonth.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(1), 1));
            this.comboYearlyMonth.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(2), 2));
            this.comboYearlyMonth.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(3 ), 3));
            this.comboYearlyMonth.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(4 ), 4));
            this.comboYearlyMonth.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(5 ), 5));
            this.comboYearlyMonth.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(6 ), 6));
            this.comboYearlyMonth.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(7 ), 7));
            this.comboYearlyMonth.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(8 ), 8));
            this.comboYearlyMonth.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(9 ), 9));
            this.comboYearlyMonth.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(10 ), 10));
            this.comboYearlyMonth.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(11), 11));
            this.comboYearlyMonth.Items.Add(new RadListDataItem(System.Globalization.
                DateTimeFormatInfo.CurrentInfo.GetMonthName(12), 12));

            this.comboYearlyMonth.SelectedIndex = 0;


            this.comboRange.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.comboRange.Items.Clear();
            // Each value equals its item's position: 0 Never, 1 count, 2 end date. The change
            // handler switches on the position while save and validation read the value, so the
            // items must stay in this order.
            this.comboRange.Items.Add(new RadListDataItem("Never", 0));
            this.comboRange.Items.Add(new RadListDataItem("After this many occurrences ->>", 1));
            this.comboRange.Items.Add(new RadListDataItem("After the selected date ->>", 2));

            // This runs while FormIsLoading is true, so the change handler doesn't fire; the count
            // and date controls are hidden explicitly below instead.
            this.comboRange.SelectedValue = 0;


            this.comboExecuteBehavior.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.comboExecuteBehavior.Items.Clear();
            // The text shown is the enum name with underscores turned into spaces, but the stored
            // values are the literals 1 and 0. The reminder option (index 0, the default) is 1 and
            // automatic execution is 0.
            this.comboExecuteBehavior.Items.Add(new RadListDataItem(RecurrenceExecuteTypeEnum.Display_Reminder_Before_Execution.ToString().Replace("_", " "), 1)); 
            this.comboExecuteBehavior.Items.Add(new RadListDataItem(RecurrenceExecuteTypeEnum.Automatically_Execute_Campaingn.ToString().Replace("_", " "), 0)); 


            this.comboExecuteBehavior.SelectedIndex = 0;


            // The count spin starts at 10. It and the end-date picker stay hidden until the range
            // choice shows one of them.
            this.spinRecurrenceTimes.Value = 10;
            this.spinRecurrenceTimes.Visible = false;
            this.dtpRecurrenceEnd.Visible = false;

            // Defaults for a campaign with no stored start: first occurrence today with the time
            // one hour from now, and an exception window from tomorrow to the day after.
            this.dtpRecurrenceEnd.Value = System.DateTime.Now;
            this.dtpFirstOccurenceDate.Value = System.DateTime.Now;
            this.tpkFirstOccurrenceTime.Value = System.DateTime.Now.AddHours(1);
            this.dtpExceptionStart.Value = System.DateTime.Now.AddDays(1);
            this.dtpExceptionEnd.Value = System.DateTime.Now.AddDays(2);

            // With a stored start, both pickers take its date and time. The exception defaults
            // then follow it: start one day after it, end two days after that start, so three days
            // after the first occurrence.
            if (EditCampaign.RecurStartDate != null)
            {
                // Time settings
                this.dtpFirstOccurenceDate.Value = EditCampaign.RecurStartDate.Value;
                this.tpkFirstOccurrenceTime.Value = EditCampaign.RecurStartDate.Value;

                this.dtpExceptionStart.Value = dtpFirstOccurenceDate.Value.AddDays(1);
                this.dtpExceptionEnd.Value = dtpExceptionStart.Value.AddDays(2);

            }

            // Daily defaults to every 1 day and weekly to every 1 week.
            this.radioDailyEveryDays.IsChecked = true;
            this.spinDailyEveryDays.Value = 1;

            // The next line also checks the weekday box of the first occurrence; for example, a
            // Wednesday gives Weekday 4 and checks chkWeeklyday4. The name is built as
            // chkWeeklyDay plus the number, which matches because the WinForms control
            // collection's string indexer ignores case.
            this.spinWeeklyEvery.Value = 1;
            ((RadCheckBox)this.panelWeekly.Controls["chkWeeklyDay" + Microsoft.VisualBasic.DateAndTime.Weekday(this.dtpFirstOccurenceDate.Value, Microsoft.VisualBasic.FirstDayOfWeek.Sunday).ToString()]).Checked = true;

            // The monthly and yearly panels default to their fixed-day form.
            this.radioMonthlySpecific.IsChecked = true;

            // Occurrence
            int iOccurrence = 0;
            // Counts the days of the first occurrence's month that fall on its weekday and not
            // after it, giving its ordinal in the month. DateSerial returns midnight, so the first
            // occurrence's own day counts even though the picker value carries a time. For
            // example, a first occurrence on a Wednesday the 15th matches the 1st, 8th and 15th,
            // giving 3.
            for (int i = 1; i < DateTime.DaysInMonth(System.DateTime.Now.Year, System.DateTime.Now.Month); i++)
            {
                // & is the non-short-circuit And, so both the weekday test and the date test run
                // for every day.
                if (DateAndTime.Weekday(DateAndTime.DateSerial(DateAndTime.Year(this.dtpFirstOccurenceDate.Value), DateAndTime.Month(this.dtpFirstOccurenceDate.Value), i), FirstDayOfWeek.Sunday) == DateAndTime.Weekday(this.dtpFirstOccurenceDate.Value, FirstDayOfWeek.Sunday) &
                    DateAndTime.DateSerial(DateAndTime.Year(this.dtpFirstOccurenceDate.Value), DateAndTime.Month(this.dtpFirstOccurenceDate.Value), i) <= this.dtpFirstOccurenceDate.Value)
                {
                    iOccurrence++;
                }
            }
            // Counts 1 to 4 select First to Fourth directly by value. A fifth match, such as a
            // Wednesday on the 29th, can only be the last of that weekday in its month, so it maps
            // to Last, whose value is 0.
            if (iOccurrence < 5)
            {
                this.comboMonthlyOccurrence.SelectedValue = iOccurrence;
                this.comboYearlyOccurrence.SelectedValue = iOccurrence;
            }
            else if (iOccurrence > 4)
            {
                this.comboMonthlyOccurrence.SelectedValue = 0;
                this.comboYearlyOccurrence.SelectedValue = 0;

            }

            // The fixed-day defaults copy the first occurrence's day of month. The logical day
            // lists take its weekday number below, so a Wednesday selects value 4.
            this.spinMonthlyDaySpecific.Value = DateAndTime.Day(this.dtpFirstOccurenceDate.Value);

            this.spinMontlyEveryMonthsSpecific.Value = 1;
            this.spinMontlyEveryMonthsLogical.Value = 1;

            this.comboMonthlyDay.SelectedValue = DateAndTime.Weekday(this.dtpFirstOccurenceDate.Value, FirstDayOfWeek.Sunday);


            this.radioYearlySpecific.IsChecked = true;
            // Both yearly month lists start on the first occurrence's month.
            this.comboYearlyMonth.SelectedValue = DateAndTime.Month(this.dtpFirstOccurenceDate.Value);
            this.comboYearlyMonthSpecific.SelectedValue = DateAndTime.Month(this.dtpFirstOccurenceDate.Value);
            this.spinYearlyDaySpecific.Value = DateAndTime.Day(this.dtpFirstOccurenceDate.Value);
            this.comboYearlyDay.SelectedValue = DateAndTime.Weekday(this.dtpFirstOccurenceDate.Value, FirstDayOfWeek.Sunday);


            // The exception grid gets four columns in order: ID, start, end and type. This is the
            // same order as the object arrays LoadRecurrenceExceptions adds, and
            // btnDeleteException_Click reads the ID cell by name.
            var gridHelper = new TelerikHelper(this.rgvExceptions, true, true, false, 34);
            gridHelper.GenerateGridViewDecimalColumn("ID", 0, "", false);
            gridHelper.GenerateGridviewDateColumn("Exception Date", 50, "", false, false);
            gridHelper.GenerateGridviewDateColumn("Exception End", 50, "", false, false);
            gridHelper.GenerateGridviewTextColumn("Type", 50, "", false);

            // From here on the guarded handlers run, so the steps below do change visibility and
            // enabled states.
            FormIsLoading = false;



            // Exception Start State
            this.chkRangeException.ToggleState = Telerik.WinControls.Enumerations.ToggleState.Off;

            // The handler is called directly with null args, which it doesn't read. The end picker
            // is therefore disabled to match Off whether or not the assignment above raised the
            // event.
            this.chkRangeException_ToggleStateChanged(this.chkRangeException, null);

            // The delete button starts disabled; LoadRecurrenceExceptions, run at the end of
            // LoadRecurrencePattern, enables it when the grid has rows.
            this.btnDeleteException.Enabled = false;


            // Checking None runs ChangeRecurrenceType, which hides every pattern panel and
            // disables the range, exceptions, execute option and first-occurrence pickers.
            // LoadRecurrencePattern then checks the stored pattern's radio, whose handler call
            // redoes the layout. A null RecurValue or an unlisted code leaves this None layout in
            // place.
            radioRecurrenceNone.IsChecked = true;


            // Recurrence Pattern
            this.LoadRecurrencePattern();

        }

        /// <summary>
        /// Decodes the stored RecurValue and its parameters into the controls. The codes and field
        /// meanings mirror those SaveRecurrenceSetings writes, so changing one side means changing
        /// the other.
        /// </summary>
        private void LoadRecurrencePattern()
        {


            if (this.EditCampaign.RecurValue != null)
            {
                switch (this.EditCampaign.RecurValue.GetValueOrDefault())
                {
                    // 6 is daily: Recur0 is the day interval, and 0 means every weekday. Recur0
                    // must hold a value here, because reading Value on a null nullable int throws.
                    case 6:
                        // Daily
                        this.radioRecurrenceDaily.IsChecked = true;
                        if (this.EditCampaign.Recur0 == 0)
                        {
                            this.radioDailyEveryWeekday.IsChecked = true;
                        }
                        else
                        {
                            this.radioDailyEveryDays.IsChecked = true;
                            this.spinDailyEveryDays.Value = this.EditCampaign.Recur0.Value;
                        }

                        break;
                    // 5 is weekly: Recur0 is the week interval and RecurDays a string of weekday
                    // digits, so "246" means Monday, Wednesday and Friday.
                    case 5:
                        // weekly
                        this.radioRecurrenceWeekly.IsChecked = true;
                        this.spinWeeklyEvery.Value = this.EditCampaign.Recur0.Value;

                        // reset all to none
                        for (int i = 1; i <= 7; i++)
                        {
                            ((RadCheckBox)this.panelWeekly.Controls["chkWeeklyDay" + i.ToString()]).Checked = false;
                        }

                        // enable those in use
                        for (int i = 1; i <= EditCampaign.RecurDays.Length; i++)
                        {
                            // Strings.Mid is 1-based, so each i picks one character. Every
                            // character must be a digit from 1 to 7, or the conversion or the
                            // control lookup fails.
                            int iDay = Convert.ToInt32(Strings.Mid(EditCampaign.RecurDays, i, 1));
                            ((RadCheckBox)this.panelWeekly.Controls["chkWeeklyDay" + iDay.ToString()]).Checked = true;

                        }

                        break;
                    // 4 is monthly by position: Recur0 is the occurrence value (1 to 4, 0 for
                    // Last), Recur1 the day code (1 to 10) and Recur2 the month interval.
                    case 4:
                        // monthly - logical
                        this.radioRecurrenceMonthly.IsChecked = true;
                        this.radioMonthlyLogical.IsChecked = true;
                        this.comboMonthlyOccurrence.SelectedValue = this.EditCampaign.Recur0;
                        this.comboMonthlyDay.SelectedValue = this.EditCampaign.Recur1;
                        this.spinMontlyEveryMonthsLogical.Value = this.EditCampaign.Recur2.Value;
                        break;
                    // 3 is monthly on a fixed day: Recur0 is the day of the month and Recur1 the
                    // month interval.
                    case 3:
                        // monthly - specific
                        this.radioRecurrenceMonthly.IsChecked = true;
                        this.radioMonthlySpecific.IsChecked = true;
                        this.spinMonthlyDaySpecific.Value = this.EditCampaign.Recur0.Value;
                        this.spinMontlyEveryMonthsSpecific.Value = this.EditCampaign.Recur1.Value;
                        break;
                    // 2 is yearly by position: the occurrence, day code and month number are in
                    // Recur0, Recur1 and Recur2.
                    case 2:
                        // yearly - logical
                        this.radioRecurrenceYearly.IsChecked = true;
                        this.radioYearlyLogical.IsChecked = true;
                        this.comboYearlyOccurrence.SelectedValue = this.EditCampaign.Recur0;
                        this.comboYearlyDay.SelectedValue = this.EditCampaign.Recur1;
                        this.comboYearlyMonth.SelectedValue = this.EditCampaign.Recur2;
                        break;
                    // 1 is yearly on a fixed date: Recur0 is the month number and Recur1 the day.
                    case 1:
                        // yearly - specific
                        this.radioRecurrenceYearly.IsChecked = true;
                        this.radioYearlySpecific.IsChecked = true;
                        this.comboYearlyMonthSpecific.SelectedValue = this.EditCampaign.Recur0;
                        this.spinYearlyDaySpecific.Value = this.EditCampaign.Recur1.Value;
                        break;
                    // 0 is a single run at RecurStartDate and -1 is no recurrence. Neither uses
                    // the Recur fields.
                    case 0:
                        // single occurrence
                        this.radioRecurrenceSingle.IsChecked = true;
                        break;
                    case -1:
                        this.radioRecurrenceNone.IsChecked = true;
                        break;
                }

            }

            // Selects the execute option by value: 1 for the reminder, 0 for automatic execution.
            this.comboExecuteBehavior.SelectedValue = this.EditCampaign.RecurExecuteType;

            // Recurrence Offset
            if (this.EditCampaign.RecurOffset != 0)
            {
                // Checking the box raises chkOffset_ToggleStateChanged, which enables the spin
                // before the stored value is copied in.
                this.chkOffset.Checked = true;
                this.spinOffset.Value = this.EditCampaign.RecurOffset.Value;
            }
            else
            {
                // A zero offset leaves the box as it is, so the handler is called directly to
                // disable the spin. Its args are not read, so null is fine.
                this.chkOffset_ToggleStateChanged(this.chkOffset, null);
            }

            // recurrence Times, Recurrence End

            if (this.EditCampaign.RecurTimes.Value == 0 & this.EditCampaign.RecurEnd == null)
            {
                // RecurTimes must hold a value. Zero times and no end date mean Never; a nonzero
                // count selects the count limit even if RecurEnd is also set; otherwise the end
                // date applies and is copied to the picker. The range change handler now runs and
                // shows the matching control.
                this.comboRange.SelectedValue = 0;
            }
            else if (this.EditCampaign.RecurTimes.Value != 0)
            {
                this.comboRange.SelectedValue = 1;
            }
            else
            {
                this.comboRange.SelectedValue = 2;
                this.dtpRecurrenceEnd.Value = this.EditCampaign.RecurEnd.Value;
            }


            this.comboExecuteBehavior.SelectedValue = EditCampaign.RecurExecuteType;

            // The exception grid is loaded last, which also decides whether delete is enabled.
            LoadRecurrenceExceptions();
        }

        /// <summary>
        /// Rebuilds the grid from EditCampaign.RecurrenceExceptions in memory, not from the
        /// database. That is why add and delete update that collection before calling here.
        /// </summary>
        private void LoadRecurrenceExceptions()
        {

            // Recurrence Exceptions
            this.rgvExceptions.Rows.Clear();
            // Rows are ordered by start date. A null EndDate marks a single-day exception and any
            // end date a range, shown as "Single Exception" or "Range Exception".
            foreach (var Exception in from x in this.EditCampaign.RecurrenceExceptions
                                      orderby x.StartDate
                                      select x)
            {
                string sExceptionType = "";
                if (Exception.EndDate == null)
                {
                    sExceptionType = ExcpetionType.Single_Exception.ToString().Replace("_", " ");
                }
                else
                {
                    sExceptionType = ExcpetionType.Range_Exception.ToString().Replace("_", " ");
                }
                // The array order must match the column order set up in Load: ID, start, end,
                // type.
                this.rgvExceptions.Rows.Add(new object[] { 
                    Exception.ID, 
                    Exception.StartDate, 
                    Exception.EndDate, 
                    sExceptionType });
            }


            if (this.rgvExceptions.Rows.Count > 0)
            {
                // Selecting the first row keeps SelectedRows non-empty for
                // btnDeleteException_Click, which reads SelectedRows[0] without checking. With no
                // rows, the button is disabled instead.
                this.rgvExceptions.Rows[0].IsSelected = true;
                this.rgvExceptions.Rows[0].IsCurrent = true;
                this.btnDeleteException.Enabled = true;
            }
            else
            {
                this.btnDeleteException.Enabled = false;
            }


        }

        /// <summary>
        /// Shows the count spin for position 1 and the end-date picker for position 2; Never shows
        /// neither. The position can stand in for the value because the items were added in value
        /// order.
        /// </summary>
        private void comboRange_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            if (FormIsLoading == true)
            {
                return;
            }
            this.spinRecurrenceTimes.Visible = false;
            this.dtpRecurrenceEnd.Visible = false;

            switch (e.Position)
            {
                case 1:
                    this.spinRecurrenceTimes.Visible = true;
                    break;

                case 2:
                    this.dtpRecurrenceEnd.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Shared handler for all six pattern radios. It first restores the full layout, then
        /// narrows it by the sender's name. It doesn't read args, so it applies that radio's layout
        /// on every event the radio raises, and the controls end up as the last call set them.
        /// </summary>
        private void ChangeRecurrenceType(object sender, StateChangedEventArgs args)
        {
            if (FormIsLoading == true)
            {
                return;
            }
            Telerik.WinControls.UI.RadRadioButton rb = (Telerik.WinControls.UI.RadRadioButton)sender;
            // All four pattern panels sit at the same place in the group box, so only the chosen
            // type's panel may stay visible.
            this.panelDaily.Visible = false;
            this.panelWeekly.Visible = false;
            this.panelMonthly.Visible = false;
            this.panelYearly.Visible = false;

            this.dtpFirstOccurenceDate.Enabled = true;
            this.tpkFirstOccurrenceTime.Enabled = true;

            this.comboRange.Enabled = true;
            this.spinRecurrenceTimes.Enabled = true;
            this.dtpRecurrenceEnd.Enabled = true;

            this.chkOffset.Visible = true;
            this.spinOffset.Visible = true;
            this.labelOffsetDays.Visible = true;

            this.comboExecuteBehavior.Enabled = true;


            switch (rb.Name)
            {
                // One Time and None hide the offset and disable the range and exceptions. Hiding
                // chkOffset makes IsValidToSave skip the offset check, and disabling comboRange
                // makes it skip the end-date check.
                case "radioRecurrenceSingle":
                case "radioRecurrenceNone":
                    this.chkOffset.Visible = false;
                    this.spinOffset.Visible = false;
                    this.labelOffsetDays.Visible = false;

                    this.comboRange.Enabled = false;
                    this.spinRecurrenceTimes.Enabled = false;
                    this.dtpRecurrenceEnd.Enabled = false;
                    this.dtpRecurrenceEnd.Enabled = false;
                    this.spinRecurrenceTimes.Enabled = false;
                    this.groupExceptions.Enabled = false;

                    // None also disables the execute option and the first-occurrence pickers,
                    // though SaveRecurrenceSetings still reads both.
                    if (rb.Name == "radioRecurrenceNone")
                    {
                        this.comboExecuteBehavior.Enabled = false;
                        this.dtpFirstOccurenceDate.Enabled = false;
                        this.tpkFirstOccurrenceTime.Enabled = false;
                    }

                    break;

                // Each recurring type shows its own panel and re-enables the exceptions group,
                // which the reset above leaves as the previous call set it.
                case "radioRecurrenceDaily":
                    this.panelDaily.Visible = true;
                    this.groupExceptions.Enabled = true;
                    break;

                case "radioRecurrenceWeekly":
                    this.panelWeekly.Visible = true;
                    this.groupExceptions.Enabled = true;
                    break;

                case "radioRecurrenceMonthly":
                    this.panelMonthly.Visible = true;
                    this.groupExceptions.Enabled = true;
                    break;

                case "radioRecurrenceYearly":
                    this.panelYearly.Visible = true;
                    this.groupExceptions.Enabled = true;
                    break;
            }

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Closes only when saving succeeds; a failed validation has already shown its message and
        /// leaves the dialog open. Saving changes only the EditCampaign object and opens no
        /// database context.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (SaveRecurrenceSetings())
            {
                this.Close();
            }
        }

        /// <summary>
        /// Validates, then encodes the controls into EditCampaign using the codes
        /// LoadRecurrencePattern reads. It returns false only when IsValidToSave rejects the input;
        /// otherwise result stays true.
        /// </summary>
        private bool SaveRecurrenceSetings()
        {
            if (IsValidToSave() == false)
            {
                return false;
            }

            bool result = true;

            // Takes the date from the date picker and the hour, minute and second from the time
            // picker, dropping milliseconds. For example, the date picker on the 5th and the time
            // picker at 09:30:15 give the 5th at 09:30:15. The time picker's nullable Value must
            // be set.
            this.EditCampaign.RecurStartDate = new System.DateTime(
                this.dtpFirstOccurenceDate.Value.Year,
                this.dtpFirstOccurenceDate.Value.Month,
                this.dtpFirstOccurenceDate.Value.Day,
                this.tpkFirstOccurrenceTime.Value.Value.Hour,
                this.tpkFirstOccurrenceTime.Value.Value.Minute,
                this.tpkFirstOccurrenceTime.Value.Value.Second);

            // Stores the selected item's value: 1 for the reminder, 0 for automatic execution.
            this.EditCampaign.RecurExecuteType = (int)this.comboExecuteBehavior.SelectedValue;

            // Each branch sets RecurValue and only the Recur fields its pattern uses; fields the
            // pattern doesn't use keep their previous values.
            if (this.radioRecurrenceNone.IsChecked)
            {
                this.EditCampaign.ResetRecurrenceSettings();
            }
            else if (this.radioRecurrenceSingle.IsChecked)
            {
                // A single run stores RecurValue 0, which also makes the block below leave the
                // offset at 0 and skip the range fields.
                this.EditCampaign.RecurValue = 0;
            }
            else if (this.radioRecurrenceDaily.IsChecked)
            {
                this.EditCampaign.RecurValue = 6;
                // Every N days stores N, which the spin's minimum keeps at 1 or more. Every
                // weekday stores 0, the value load reads as weekday mode.
                if (this.radioDailyEveryDays.IsChecked)
                {
                    this.EditCampaign.Recur0 = (int)this.spinDailyEveryDays.Value;
                }
                else
                {
                    this.EditCampaign.Recur0 = 0;
                }
            }
            else if (this.radioRecurrenceWeekly.IsChecked)
            {
                this.EditCampaign.RecurValue = 5;
                this.EditCampaign.Recur0 = (int)this.spinWeeklyEvery.Value;

                // Stores the numbers of the checked boxes in ascending order, so Monday and
                // Wednesday give "24". IsValidToSave has already ensured at least one box is
                // checked.
                string sDays = "";
                for (int i = 1; i <= 7; i++)
                {
                    if (((RadCheckBox)this.panelWeekly.Controls["chkWeeklyDay" + i.ToString()]).Checked == true)
                    {
                        sDays = sDays + i.ToString();
                    }
                }
                this.EditCampaign.RecurDays = sDays;
            }
            else if (this.radioRecurrenceMonthly.IsChecked)
            {
                if (this.radioMonthlyLogical.IsChecked)
                {
                    this.EditCampaign.RecurValue = 4;
                    // SelectedValue is boxed, so the cast needs an int item value, which every
                    // item in these lists has.
                    this.EditCampaign.Recur0 = (int)this.comboMonthlyOccurrence.SelectedValue;
                    this.EditCampaign.Recur1 = (int)this.comboMonthlyDay.SelectedValue;
                    this.EditCampaign.Recur2 = (int)this.spinMontlyEveryMonthsLogical.Value;
                }
                else if (this.radioMonthlySpecific.IsChecked)
                {
                    this.EditCampaign.RecurValue = 3;
                    this.EditCampaign.Recur0 = (int)this.spinMonthlyDaySpecific.Value;
                    this.EditCampaign.Recur1 = (int)this.spinMontlyEveryMonthsSpecific.Value;
                }
            }
            else if (this.radioRecurrenceYearly.IsChecked)
            {
                if (this.radioYearlyLogical.IsChecked)
                {
                    this.EditCampaign.RecurValue = 2;
                    this.EditCampaign.Recur0 = (int)this.comboYearlyOccurrence.SelectedValue;
                    this.EditCampaign.Recur1 = (int)this.comboYearlyDay.SelectedValue;
                    this.EditCampaign.Recur2 = (int)this.comboYearlyMonth.SelectedValue;
                }
                else if (this.radioYearlySpecific.IsChecked)
                {
                    this.EditCampaign.RecurValue = 1;
                    this.EditCampaign.Recur0 = (int)this.comboYearlyMonthSpecific.SelectedValue;
                    this.EditCampaign.Recur1 = (int)this.spinYearlyDaySpecific.Value;
                }
            }

            // The offset is cleared first, so an unchecked box or a single run stores 0.
            this.EditCampaign.RecurOffset = 0;
            if (this.EditCampaign.RecurValue != 0)
            {
                if (this.chkOffset.Checked)
                {
                    this.EditCampaign.RecurOffset = (int)this.spinOffset.Value;
                }


                // Writes the range so load can tell the cases apart. Never stores 0 times and no
                // end; a count stores the count and no end; an end date stores 0 times and the
                // picker's value, time included.
                switch ((int)this.comboRange.SelectedValue)
                {
                    case 0:
                        this.EditCampaign.RecurTimes = 0;
                        this.EditCampaign.RecurEnd = null;
                        break;

                    case 1:
                        this.EditCampaign.RecurTimes = (int)this.spinRecurrenceTimes.Value;
                        this.EditCampaign.RecurEnd = null;
                        break;

                    case 2:
                        this.EditCampaign.RecurTimes = 0;
                        this.EditCampaign.RecurEnd = this.dtpRecurrenceEnd.Value;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Checks the controls for the chosen pattern. Each rejected case shows a message and
        /// returns false, while the monthly day warnings only inform and let saving go on.
        /// </summary>
        private bool IsValidToSave()
        {
            // Built the same way as RecurStartDate in SaveRecurrenceSetings.
            DateTime firstOccurrence = new System.DateTime(this.dtpFirstOccurenceDate.Value.Year,
                this.dtpFirstOccurenceDate.Value.Month,
                this.dtpFirstOccurenceDate.Value.Day,
                this.tpkFirstOccurrenceTime.Value.Value.Hour,
                this.tpkFirstOccurrenceTime.Value.Value.Minute,
                this.tpkFirstOccurrenceTime.Value.Value.Second);

            bool result = true;

            // Applies only while the offset controls are visible, which ChangeRecurrenceType turns
            // off for One Time and None. & evaluates all three tests.
            if (this.chkOffset.Visible & this.chkOffset.Checked == true
                 & this.spinOffset.Value == 0)
            {
                MessageBoxHelper.Show("A Recurrence offset cannot be set to 0 days", "The recurrence pattern is not valid.",
                            System.Windows.Forms.MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                return false;
            }

            if (this.radioRecurrenceSingle.IsChecked)
            {



                // Only one-time runs need a start at least an hour ahead. At 10:00, for example, a
                // first occurrence at 10:45 the same day is rejected and one at 11:00 passes.
                if (firstOccurrence < DateTime.Now.AddHours(1))
                {
                    MessageBoxHelper.Show("The first occurrence must be at least one hour in the future.", "Recurrent Pattern",
                            System.Windows.Forms.MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                    return false;
                }
            }
            else if (this.radioRecurrenceWeekly.IsChecked)
            {
                // validate that one of the days has been selected
                bool found = false;
                // Uses the same case-insensitive control lookup as Load.
                for (int i = 1; i <= 7; i++)
                {
                    if (((RadCheckBox)this.panelWeekly.Controls["chkWeeklyDay" + i.ToString()]).Checked == true)
                    {
                        found = true;
                        break;
                    }
                }
                if (found == false)
                {
                    MessageBoxHelper.Show("The recurrence pattern is not valid. You must select at least one day of the week.", "Recurrent Pattern",
                            System.Windows.Forms.MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                    return false;
                }
            }
            else if (this.radioRecurrenceMonthly.IsChecked)
            {
                if (this.radioMonthlySpecific.IsChecked)
                {
                    // Day 31, and days 28 to 30, each show a notice, but neither returns, so the
                    // pattern is still saved.
                    if (this.spinMonthlyDaySpecific.Value > 30)
                    {
                        MessageBoxHelper.Show("Some months have less than 31 days, this event will not occur on those moths", "The recurrence pattern is not valid.",
                            System.Windows.Forms.MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                    }
                    else if (this.spinMonthlyDaySpecific.Value > 27)
                    {
                        MessageBoxHelper.Show("Some months have fewer than 28 days. This recurring event will not appear on those months.", "Recurrent Pattern",
                            System.Windows.Forms.MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);

                    }
                }
            }
            else if (this.radioRecurrenceYearly.IsChecked)
            {
                if (this.radioYearlySpecific.IsChecked)
                {
                    // For a fixed yearly date this refuses February 30 or 31, February 29, and day
                    // 31 in April, June, September or November. The months are matched by the
                    // numeric values set on comboYearlyMonthSpecific.
                    if ((int)this.comboYearlyMonthSpecific.SelectedValue == 2
                        && this.spinYearlyDaySpecific.Value > 29)
                    {

                        MessageBoxHelper.Show("February doesn't have 30 days.", "The recurrence pattern is not valid.", System.Windows.Forms.MessageBoxButtons.OK,
                             Telerik.WinControls.RadMessageIcon.Error);
                        return false;
                    }
                    else if ((int)this.comboYearlyMonthSpecific.SelectedValue == 2
                        && (int)this.spinYearlyDaySpecific.Value == 29)
                    {
                        MessageBoxHelper.Show("This event will only recur on Leap Years", "The recurrence pattern is not valid.",
                            System.Windows.Forms.MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                        return false;
                    }
                    else if ((int)this.comboYearlyMonthSpecific.SelectedValue == 4
                        && this.spinYearlyDaySpecific.Value > 30)
                    {

                        MessageBoxHelper.Show("April doesn't have 31 days.", "The recurrence pattern is not valid.", System.Windows.Forms.MessageBoxButtons.OK,
                             Telerik.WinControls.RadMessageIcon.Error);
                        return false;
                    }
                    else if ((int)this.comboYearlyMonthSpecific.SelectedValue == 6
                        && this.spinYearlyDaySpecific.Value > 30)
                    {

                        MessageBoxHelper.Show("June doesn't have 31 days.", "The recurrence pattern is not valid.", System.Windows.Forms.MessageBoxButtons.OK,
                             Telerik.WinControls.RadMessageIcon.Error);
                        return false;
                    }

                    else if ((int)this.comboYearlyMonthSpecific.SelectedValue == 9
                        && this.spinYearlyDaySpecific.Value > 30)
                    {

                        MessageBoxHelper.Show("September doesn't have 31 days.", "The recurrence pattern is not valid.", System.Windows.Forms.MessageBoxButtons.OK,
                             Telerik.WinControls.RadMessageIcon.Error);
                        return false;
                    }
                    else if ((int)this.comboYearlyMonthSpecific.SelectedValue == 11
                        && this.spinYearlyDaySpecific.Value > 30)
                    {

                        MessageBoxHelper.Show("November doesn't have 31 days.", "The recurrence pattern is not valid.", System.Windows.Forms.MessageBoxButtons.OK,
                             Telerik.WinControls.RadMessageIcon.Error);
                        return false;
                    }

                }
            }

            // Runs only when "After the selected date" is chosen and comboRange is enabled, so it
            // is skipped for One Time and None.
            if (((int)this.comboRange.SelectedValue == 2) & this.comboRange.Enabled == true)
            {
                // Only calendar dates are compared, and the end must fall on a later day. An end
                // on the same day as the first occurrence fails whatever the times.
                DateTime recurrenceEnd = new DateTime(this.dtpRecurrenceEnd.Value.Year,
                    this.dtpRecurrenceEnd.Value.Month,
                    this.dtpRecurrenceEnd.Value.Day);

                DateTime startDate = new DateTime(this.dtpFirstOccurenceDate.Value.Year,
                    this.dtpFirstOccurenceDate.Value.Month,
                    this.dtpFirstOccurenceDate.Value.Day);

                if (recurrenceEnd <= startDate)
                {
                    MessageBoxHelper.Show("The recurrence pattern is not valid. The end date for this occurrence can not occur on or before the event date!" , "The recurrence pattern is not valid.",
                             System.Windows.Forms.MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                    // Moves focus to the end picker so the user can correct it.
                    this.dtpRecurrenceEnd.Focus();
                    return false;
                }

            }

            return result;
        }

        /// <summary>
        /// Enables the offset spin only while the box is On. It ignores args and has no
        /// FormIsLoading check, so LoadRecurrencePattern calls it directly with null.
        /// </summary>
        private void chkOffset_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            Telerik.WinControls.UI.RadCheckBox cb = (Telerik.WinControls.UI.RadCheckBox)sender;
            if (cb.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
            {
                this.spinOffset.Enabled = true;
            }
            else
            {
                this.spinOffset.Enabled = false;
            }
        }

        /// <summary>
        /// Saves the exception to the database straight away, separately from OK, so it stays even
        /// if the dialog is closed without saving the pattern.
        /// </summary>
        private void btnAddException_Click(object sender, EventArgs e)
        {

            DateTime exceptionStart = dtpExceptionStart.Value;
            DateTime? exceptionEnd = null;

            

            // Compares full date-time values, so an exception on the first occurrence's day but at
            // a later time of day passes.
            if (this.dtpExceptionStart.Value <= dtpFirstOccurenceDate.Value)
            {
                MessageBoxHelper.Show("The exception date may not occur before or on the date of the event.", "Invalid Exception",
                    System.Windows.Forms.MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                dtpExceptionStart.Focus();
                return;
            }

            if (chkRangeException.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
            {
                // An end equal to the start is allowed; only an earlier end is refused. Without
                // the range box, exceptionEnd stays null and the exception covers a single date.
                if (this.dtpExceptionEnd.Value < dtpExceptionStart.Value)
                {
                    MessageBoxHelper.Show("For an exception range, the exception end date may not be occur one or before the exception start date!",
                        "Invalid Exception",
                        System.Windows.Forms.MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                    dtpExceptionStart.Focus();
                    return;
                }
                exceptionEnd = dtpExceptionEnd.Value;
            }

            // Uses a short-lived context just for this insert, and links newException to the
            // campaign by EditCampaign.ID.
            using (var db = new ZenvaNoMailerEntities())
            {
                RecurrenceException newException = new RecurrenceException(exceptionStart, exceptionEnd);
                newException.CampaignID = EditCampaign.ID;
                db.RecurrenceExceptions.Add(newException);
                db.SaveChanges();

                // The same object goes into the in-memory collection, so the grid, rebuilt from
                // that collection, shows it at once.
                this.EditCampaign.RecurrenceExceptions.Add(newException);




            }

            LoadRecurrenceExceptions();
        }

        /// <summary>
        /// Enables the exception end picker only for a range; the handler does nothing while the
        /// form loads.
        /// </summary>
        private void chkRangeException_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            if (FormIsLoading == true)
            {
                return;
            }
            Telerik.WinControls.UI.RadCheckBox rb = (Telerik.WinControls.UI.RadCheckBox)sender;
            if (rb.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
            {
                this.dtpExceptionEnd.Enabled = true;
            }
            else
            {
                this.dtpExceptionEnd.Enabled = false;
            }
        }



        /// <summary>
        /// Requires a selected row. The Delete button's enabled state tracks whether
        /// LoadRecurrenceExceptions found rows.
        /// </summary>
        private void btnDeleteException_Click(object sender, EventArgs e)
        {
            var SelectedRow = this.rgvExceptions.SelectedRows[0];

            int RecurrenceExceptionId = Convert.ToInt32(SelectedRow.Cells["ID"].Value);

            using (var db = new ZenvaNoMailerEntities())
            {
                // Looks the exception up by the grid's ID cell in a fresh context. If it is no
                // longer there, nothing changes and the grid isn't refreshed.
                var Exception = (from x in db.RecurrenceExceptions
                                 where x.ID == RecurrenceExceptionId
                                 select x).SingleOrDefault();

                if (Exception != null)
                {
                    db.RecurrenceExceptions.Remove(Exception);
                    // Single throws unless exactly one in-memory exception has that ID, so the
                    // collection must mirror the database.
                    var originalException = (from x in this.EditCampaign.RecurrenceExceptions
                                             where x.ID == RecurrenceExceptionId
                                             select x).Single();

                    this.EditCampaign.RecurrenceExceptions.Remove(originalException);
                    // The database delete is committed after the in-memory removal, and the grid
                    // is then rebuilt from the collection.
                    db.SaveChanges();
                    this.LoadRecurrenceExceptions();
                }
            }
        }
    }
}
