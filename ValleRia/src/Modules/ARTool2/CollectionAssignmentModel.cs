/*
 * Records collection work for billings on a user's aging worklist: it opens, replaces and closes
 * collection assignments and worklist tasks, and reads one billing back for display. Assign,
 * Reassign and RemoveTask follow one pattern. Each opens a connection, a serializable transaction
 * and a single statement, then, for every billing number, looks up the worklist row for the
 * logged-in user along with that billing's open assignment and open task of the same balance type.
 * Records are closed by setting their completion date and user, and replacements get IDs computed
 * as the current maximum plus one. GetManagedCollectItem only reads, mapping the latest task and
 * assignment onto a ManagedCollectItem.
 */
using Welnenix.DataAccessLayer;
using Welnenix.Legacy;
using System;
using System.Collections.Generic;

namespace ValleRia.Modules.ARTool2
{
    /// <summary>
    /// Holds no state of its own; every method opens and disposes its own connection, so calls
    /// share nothing except what is in the database.
    /// </summary>
    public static class CollectionAssignmentModel
    {
        /// <summary>
        /// Complete Reason codes written when an assignment is closed: 1 by RemoveTask, 3 when
        /// Assign or Reassign hands the billing to a different user.
        /// </summary>
        private const int CACR_REMOVE_FROM_COLLECTIONS = 1;
        private const int CACR_REASSIGNED = 3;
        /// <summary>
        /// Responsible Is codes stored on a new assignment, chosen by the checks before each insert
        /// in the order self, patient, guarantor, then insurance.
        /// </summary>
        private const int COLLECTION_RESPONSIBLE_SELF = 0;
        private const int COLLECTION_RESPONSIBLE_PATIENT = 1;
        private const int COLLECTION_RESPONSIBLE_GUARANTOR = 2;
        private const int COLLECTION_RESPONSIBLE_INSURANCE = 16;
        /// <summary>
        /// History Header type values for billed primary, secondary and tertiary claims; the
        /// patient queries subtract one from each, so the derived index is 0, 1 or 2.
        /// </summary>
        private const int HT_PRIMARY_BILLED = 1;
        private const int HT_SECONDARY_BILLED = 2;
        private const int HT_TERTIARY_BILLED = 3;
        /// <summary>
        /// Aging type, also stored as Balance Type: 'I' selects WrkInsuranceAging and its insurance
        /// columns, while 'P' adds the Billing Header join and the patient-specific columns.
        /// </summary>
        private const char WRK_INSURANCE_AGING_TYPE = 'I';
        private const char WRK_PATIENT_AGING_TYPE = 'P';

        /// <summary>
        /// Makes newUser the collector and newTask the open task, due newDueDate, for each listed
        /// billing found on loggedInUser's worklist. It creates whatever is missing and closes
        /// whatever differs. Returns false when every billing already had this user, task and due
        /// date, or when the list is empty.
        /// </summary>
        public static bool Assign(char agingType, List<int> billings, string loggedInUser, string newUser, string newTask, DateTime newDueDate)
        {
            var dataChanged = false;

            // One transaction spans the whole list, so the writes for every billing are ended
            // together by the single End(true) call after the loop.
            using (var con = new WelnenixCon())
            using (var transaction = new DbTran(con, System.Data.IsolationLevel.Serializable))
            using (var stmt = con.NewStmt())
            {
                // Date-only value for today, with the time part dropped, written into every Date
                // Assigned and Date Completed during this call.
                var today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

                // Reads inside the transaction see earlier writes, so a billing listed twice finds
                // on its second pass the records just created, and with the same arguments nothing
                // more is written.
                foreach (var billingNo in billings)
                {
                    stmt.AddPar("billing", billingNo);
                    stmt.AddPar("user", loggedInUser);
                    stmt.AddPar("caType", agingType);
                    // Left joins keep the worklist row even when no open assignment or task
                    // exists, leaving those columns null. For patient aging the responsible index
                    // is derived: the first of primary, secondary and tertiary that accepts
                    // assignment, has no insurance payment and has a billed history entry gives 0,
                    // 1 or 2, and otherwise 0. For example, a paid primary and an unpaid, billed,
                    // accepting secondary gives 1. The Billing Header inner join drops patient
                    // billings that have no header row.
                    stmt.Open("select top 1" + (agingType == WRK_INSURANCE_AGING_TYPE ? " w.[Responsible Insurance]" : " w.[Responsible Patient Chart Number], w.[Responsible Guarantor Code]") +
                        ", w.[Full Billing Total], w.[Chart Num]" + (agingType == WRK_INSURANCE_AGING_TYPE ? ", w.[Which Insurance Is Responsible]" : "") +
                        (agingType == WRK_PATIENT_AGING_TYPE ? ", case when bh.[Prim Accept Assign] <> 0 and bh.[Prim Ins Payment] = 0 and exists(select * from [History Header] hh where hh.[Billing] = w.[Billing Num] and hh.[Type] = " + HT_PRIMARY_BILLED + ") then " + (HT_PRIMARY_BILLED - 1) +
                            " when bh.[Sec Accept Assign] <> 0 and bh.[Sec Ins Payment] = 0 and exists(select * from [History Header] hh where hh.[Billing] = w.[Billing Num] and hh.[Type] = " + HT_SECONDARY_BILLED + ") then " + (HT_SECONDARY_BILLED - 1) +
                            " when bh.[Tert Accept Assign] <> 0 and bh.[Tert Ins Payment] = 0 and exists(select * from [History Header] hh where hh.[Billing] = w.[Billing Num] and hh.[Type] = " + HT_TERTIARY_BILLED + ") then " + (HT_TERTIARY_BILLED - 1) + " else 0 end [Which Insurance Is Responsible]" : "") +
                        ", ca.[User Assigned], ca.[Collection Asgnmt ID], wt.[Task Code], wt.[Date Due], wt.[Work Task ID] " +
                        "from " + (agingType == WRK_INSURANCE_AGING_TYPE ? "WrkInsuranceAging" : "WrkPatientAging") +
                        " w left join [Collection Assignmnt] ca on ca.[Billing] = w.[Billing Num] and ca.[Date Completed] is null and ca.[Balance Type] = @caType " +
                        "left join [Worklist Task] wt on wt.[Billing] = w.[Billing Num] and wt.[Date Completed] is null and wt.[Balance Type] = @caType " +
                        (agingType == WRK_PATIENT_AGING_TYPE ? "inner join [Billing Header] bh on bh.[Billing] = w.[Billing Num] " : "") +
                        "where w.[User] = @user and w.[Billing Num] = @billing");

                    // No row means the billing is not on loggedInUser's worklist for this aging
                    // type, so it is skipped without writing anything.
                    if (!stmt.IsEof)
                    {
                        // HasFld guards the type-specific columns: an insurance row has no chart
                        // or guarantor columns and a patient row has no insurance name, so the
                        // missing ones become empty strings. Every value is copied into a local
                        // here because the later stmt.Open calls for new IDs replace this result
                        // set.
                        var insName = stmt.HasFld("Responsible Insurance") ? stmt.S("Responsible Insurance", "") : "";
                        var respChart = stmt.HasFld("Responsible Patient Chart Number") ? stmt.S("Responsible Patient Chart Number", "") : "";
                        var respGuarantor = stmt.HasFld("Responsible Guarantor Code") ? stmt.S("Responsible Guarantor Code", "") : "";
                        var ba = stmt.D("Full Billing Total");
                        var insResponsible = stmt.I("Which Insurance Is Responsible");
                        var mrn = stmt.S("Chart Num");
                        // Nulls from the left joins become defaults: an empty user or task code is
                        // treated as nothing open, and the -1 IDs are only used in branches where
                        // that code was non-empty.
                        var userAssigned = stmt.S("User Assigned", "");
                        var workTask = stmt.S("Task Code", "");
                        var assignmentId = stmt.I("Collection Asgnmt ID", -1);
                        var existingDueDate = stmt.T("Date Due", DateTime.MinValue);
                        var workTaskId = stmt.I("Work Task ID", -1);
                        bool assignmentNeeded;
                        bool taskNeeded;

                        // User names are compared with ordinal, case-sensitive string equality.
                        // When the user differs, the old assignment is closed with End Amount set
                        // to the billing's current total and User Reassigned naming newUser, and a
                        // new assignment follows.
                        if (userAssigned == "")
                        {
                            // No user assigned, create one.
                            //
                            assignmentNeeded = true;
                        }
                        else if (userAssigned == newUser)
                        {
                            // Already the same user so just update the others.
                            //
                            assignmentNeeded = false;
                        }
                        else
                        {
                            // Reassignment, so close previous assignment.
                            //
                            stmt.Update("Collection Assignmnt",
                                "*Collection Asgnmt ID", assignmentId,
                                "Completed By", loggedInUser,
                                "Date Completed", today,
                                "End Amount", ba,
                                "Complete Reason", CACR_REASSIGNED,
                                "User Reassigned", newUser);

                            assignmentNeeded = true;
                        }

                        if (assignmentNeeded)
                        {
                            // A responsible chart equal to the billing's own chart gives self (0),
                            // any other chart gives patient (1), a guarantor code gives guarantor
                            // (2), and otherwise insurance (16). Insurance aging never selects
                            // chart or guarantor, so its assignments always get 16.
                            int responsibleIs;
                            if (respChart != "" && respChart == mrn)
                                responsibleIs = COLLECTION_RESPONSIBLE_SELF;
                            else if (respChart != "")
                                responsibleIs = COLLECTION_RESPONSIBLE_PATIENT;
                            else if (respGuarantor != "")
                                responsibleIs = COLLECTION_RESPONSIBLE_GUARANTOR;
                            else
                                responsibleIs = COLLECTION_RESPONSIBLE_INSURANCE;

                            // Insert a new record.
                            //
                            stmt.Open("select isnull(max([Collection Asgnmt ID]), 0) + 1 as newId from [Collection Assignmnt]");
                            // The statement now holds the one-row max-plus-one result, read inside
                            // this transaction. Insurance Responsible stores the selected index
                            // plus one, so for patient billings 0, 1, 2 become 1, 2, 3, and a
                            // billing with no matching insurance also stores 1. The completion
                            // columns start out empty.
                            stmt.Insert("Collection Assignmnt",
                                "Collection Asgnmt ID", stmt.I("newId"), // You cannot auto-generate these records.
                                "Billing", billingNo,
                                "User Assigned", newUser,
                                "Chart", mrn,
                                "Responsible Party - Patient", respChart,
                                "Responsible Party - Guarantor", respGuarantor,
                                "Responsible Party - Insurance", insName,
                                "Responsible Is", responsibleIs,
                                "Balance Type", agingType.ToString(),
                                "Date Assigned", today,
                                "Assigned By", loggedInUser,
                                "Amount", ba,
                                "Date Completed", null,
                                "Completed By", "",
                                "End Amount", 0,
                                "Complete Reason", "",
                                "User Reassigned", "",
                                "Insurance Responsible", insResponsible + 1);

                            dataChanged = true;
                        }

                        // Works like the assignment decision, except that a task with the same
                        // code but a different due date is updated in place rather than replaced;
                        // when both code and date match, nothing is written.
                        if (workTask == "")
                        {
                            // No work task, create one.
                            //
                            taskNeeded = true;
                        }
                        else if (workTask != newTask)
                        {
                            // Task has been set to be completed.
                            //
                            stmt.Update("Worklist Task",
                                "*Work Task ID", workTaskId,
                                "Date Completed", today,
                                "Completed By", loggedInUser);

                            taskNeeded = true;
                        }
                        else if (newDueDate != existingDueDate)
                        {
                            // The due date is compared exactly, time part included. Only this
                            // column changes, so Date Assigned and Assigned By keep their original
                            // values.
                            stmt.Update("Worklist Task",
                                "*Work Task ID", workTaskId,
                                "Date Due", newDueDate);

                            taskNeeded = false;
                            dataChanged = true;
                        }
                        else
                        {
                            taskNeeded = false;
                        }

                        if (taskNeeded)
                        {
                            // Uses the same max-plus-one ID scheme as the assignment insert; the
                            // new task starts open with newDueDate exactly as passed.
                            stmt.Open("select isnull(max([Work Task ID]), 0) + 1 as newId from [Worklist Task]");
                            stmt.Insert("Worklist Task",
                                "Work Task ID", stmt.I("newId"), // You cannot auto-generate these records.
                                "Billing", billingNo,
                                "Balance Type", agingType.ToString(),
                                "Task Code", newTask,
                                "Date Assigned", today,
                                "Assigned By", loggedInUser,
                                "Date Completed", null,
                                "Completed By", "",
                                "Date Due", newDueDate);

                            dataChanged = true;
                        }
                    }
                }

                // These calls are reached only after the loop finishes without an exception, so
                // the changes for the whole list are ended together here.
                stmt.Close();
                transaction.End(true);
            }

            // True when at least one insert or due-date update happened for any billing.
            return dataChanged;
        }

        /// <summary>
        /// Changes only what the caller supplies, and only for billings that already have both an
        /// open assignment and an open task. An empty newUser keeps the current collector, an empty
        /// newTask keeps the current task, and DateTime.MinValue for newDueDate keeps the current
        /// due date. Billings missing either open record, or not on loggedInUser's worklist, are
        /// skipped.
        /// </summary>
        public static bool Reassign(char agingType, List<int> billings, string loggedInUser, string newUser, string newTask, DateTime newDueDate)
        {
            var dataChanged = false;

            using (var con = new WelnenixCon())
            using (var transaction = new DbTran(con, System.Data.IsolationLevel.Serializable))
            using (var stmt = con.NewStmt())
            {
                var today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

                foreach (var billingNo in billings)
                {
                    stmt.AddPar("billing", billingNo);
                    stmt.AddPar("user", loggedInUser);
                    stmt.AddPar("caType", agingType);
                    // Unlike Assign, both joins are inner, so a row comes back only when an open
                    // assignment and an open task of this balance type both exist; the rest of the
                    // query matches Assign.
                    stmt.Open("select top 1" + (agingType == WRK_INSURANCE_AGING_TYPE ? " w.[Responsible Insurance]" : " w.[Responsible Patient Chart Number], w.[Responsible Guarantor Code]") +
                        ", w.[Full Billing Total], w.[Chart Num]" + (agingType == WRK_INSURANCE_AGING_TYPE ? ", w.[Which Insurance Is Responsible]" : "") +
                        (agingType == WRK_PATIENT_AGING_TYPE ? ", case when bh.[Prim Accept Assign] <> 0 and bh.[Prim Ins Payment] = 0 and exists(select * from [History Header] hh where hh.[Billing] = w.[Billing Num] and hh.[Type] = " + HT_PRIMARY_BILLED + ") then " + (HT_PRIMARY_BILLED - 1) +
                            " when bh.[Sec Accept Assign] <> 0 and bh.[Sec Ins Payment] = 0 and exists(select * from [History Header] hh where hh.[Billing] = w.[Billing Num] and hh.[Type] = " + HT_SECONDARY_BILLED + ") then " + (HT_SECONDARY_BILLED - 1) +
                            " when bh.[Tert Accept Assign] <> 0 and bh.[Tert Ins Payment] = 0 and exists(select * from [History Header] hh where hh.[Billing] = w.[Billing Num] and hh.[Type] = " + HT_TERTIARY_BILLED + ") then " + (HT_TERTIARY_BILLED - 1) + " else 0 end [Which Insurance Is Responsible]" : "") +
                        ", ca.[User Assigned], ca.[Collection Asgnmt ID], wt.[Task Code], wt.[Date Due], wt.[Work Task ID] " +
                        "from " + (agingType == WRK_INSURANCE_AGING_TYPE ? "WrkInsuranceAging" : "WrkPatientAging") +
                        " w inner join [Collection Assignmnt] ca on ca.[Billing] = w.[Billing Num] and ca.[Date Completed] is null and ca.[Balance Type] = @caType " +
                        "inner join [Worklist Task] wt on wt.[Billing] = w.[Billing Num] and wt.[Date Completed] is null and wt.[Balance Type] = @caType " +
                        (agingType == WRK_PATIENT_AGING_TYPE ? "inner join [Billing Header] bh on bh.[Billing] = w.[Billing Num] " : "") +
                        "where w.[User] = @user and w.[Billing Num] = @billing");

                    if (!stmt.IsEof)
                    {
                        var insName = stmt.HasFld("Responsible Insurance") ? stmt.S("Responsible Insurance", "") : "";
                        var respChart = stmt.HasFld("Responsible Patient Chart Number") ? stmt.S("Responsible Patient Chart Number", "") : "";
                        var respGuarantor = stmt.HasFld("Responsible Guarantor Code") ? stmt.S("Responsible Guarantor Code", "") : "";
                        var ba = stmt.D("Full Billing Total");
                        var insResponsible = stmt.I("Which Insurance Is Responsible");
                        var mrn = stmt.S("Chart Num");
                        // The inner joins mean both records exist, so the assignment and task ID,
                        // user and due-date reads take no defaults.
                        var userAssigned = stmt.S("User Assigned");
                        var workTask = stmt.S("Task Code", "");
                        var assignmentId = stmt.I("Collection Asgnmt ID");
                        var existingDueDate = stmt.T("Date Due");
                        var workTaskId = stmt.I("Work Task ID");

                        // An empty newUser, or the current user, leaves the assignment alone.
                        // Otherwise the close-and-insert sequence matches Assign, including the
                        // responsible-party choice and the plus-one insurance index.
                        if (newUser != "" && userAssigned != newUser)
                        {
                            // Reassignment, so close previous assignment.
                            //
                            stmt.Update("Collection Assignmnt",
                                "*Collection Asgnmt ID", assignmentId,
                                "Completed By", loggedInUser,
                                "Date Completed", today,
                                "End Amount", ba,
                                "Complete Reason", CACR_REASSIGNED,
                                "User Reassigned", newUser);

                            int responsibleIs;
                            if (respChart != "" && respChart == mrn)
                                responsibleIs = COLLECTION_RESPONSIBLE_SELF;
                            else if (respChart != "")
                                responsibleIs = COLLECTION_RESPONSIBLE_PATIENT;
                            else if (respGuarantor != "")
                                responsibleIs = COLLECTION_RESPONSIBLE_GUARANTOR;
                            else
                                responsibleIs = COLLECTION_RESPONSIBLE_INSURANCE;

                            // Insert a new record.
                            //
                            stmt.Open("select isnull(max([Collection Asgnmt ID]), 0) + 1 as newId from [Collection Assignmnt]");
                            stmt.Insert("Collection Assignmnt",
                                "Collection Asgnmt ID", stmt.I("newId"), // You cannot auto-generate these records.
                                "Billing", billingNo,
                                "User Assigned", newUser,
                                "Chart", mrn,
                                "Responsible Party - Patient", respChart,
                                "Responsible Party - Guarantor", respGuarantor,
                                "Responsible Party - Insurance", insName,
                                "Responsible Is", responsibleIs,
                                "Balance Type", agingType.ToString(),
                                "Date Assigned", today,
                                "Assigned By", loggedInUser,
                                "Amount", ba,
                                "Date Completed", null,
                                "Completed By", "",
                                "End Amount", 0,
                                "Complete Reason", "",
                                "User Reassigned", "",
                                "Insurance Responsible", insResponsible + 1);

                            dataChanged = true;
                        }

                        // A new, non-empty task code closes the open task and opens a replacement,
                        // so the billing keeps exactly one open task.
                        if (newTask != "" && workTask != newTask)
                        {
                            // Task has been set to be completed.
                            //
                            stmt.Update("Worklist Task",
                                "*Work Task ID", workTaskId,
                                "Date Completed", today,
                                "Completed By", loggedInUser);

                            // Insert a new record.
                            //
                            stmt.Open("select isnull(max([Work Task ID]), 0) + 1 as newId from [Worklist Task]");
                            // When no new due date is given, the replacement carries over the
                            // closed task's due date; for example, newDueDate = DateTime.MinValue
                            // with an existing due date of the 15th gives a new task due on the
                            // 15th.
                            stmt.Insert("Worklist Task",
                                "Work Task ID", stmt.I("newId"), // You cannot auto-generate these records.
                                "Billing", billingNo,
                                "Balance Type", agingType.ToString(),
                                "Task Code", newTask,
                                "Date Assigned", today,
                                "Assigned By", loggedInUser,
                                "Date Completed", null,
                                "Completed By", "",
                                "Date Due", newDueDate == DateTime.MinValue ? existingDueDate : newDueDate);

                            dataChanged = true;
                        }
                        else if (newDueDate != DateTime.MinValue && newDueDate != existingDueDate)
                        {
                            stmt.Update("Worklist Task",
                                "*Work Task ID", workTaskId,
                                "Date Due", newDueDate);

                            dataChanged = true;
                        }
                    }
                }

                stmt.Close();
                transaction.End(true);
            }

            return dataChanged;
        }

        /// <summary>
        /// Takes each listed billing out of collections by closing its open assignment with reason
        /// 1 and its open task, without creating replacements. The left joins still return the
        /// worklist row when either record is missing, and only what exists is closed. Billings not
        /// on loggedInUser's worklist are skipped.
        /// </summary>
        public static bool RemoveTask(char agingType, List<int> billings, string loggedInUser)
        {
            var dataChanged = false;

            using (var con = new WelnenixCon())
            using (var transaction = new DbTran(con, System.Data.IsolationLevel.Serializable))
            using (var stmt = con.NewStmt())
            {
                var today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

                foreach (var billingNo in billings)
                {
                    stmt.AddPar("billing", billingNo);
                    stmt.AddPar("user", loggedInUser);
                    stmt.AddPar("caType", agingType);
                    stmt.Open("select top 1  w.[Full Billing Total], ca.[User Assigned], ca.[Collection Asgnmt ID], wt.[Task Code], wt.[Work Task ID] " +
                        "from " + (agingType == WRK_INSURANCE_AGING_TYPE ? "WrkInsuranceAging" : "WrkPatientAging") +
                        " w left join [Collection Assignmnt] ca on ca.[Balance Type] = @caType and ca.[Billing] = w.[Billing Num] and ca.[Date Completed] is null " +
                        "left join [Worklist Task] wt on wt.[Balance Type] = @caType and wt.[Billing] = w.[Billing Num] and wt.[Date Completed] is null " +
                        "where w.[User] = @user and w.[Billing Num] = @billing");

                    if (!stmt.IsEof)
                    {
                        var ba = stmt.D("Full Billing Total");
                        var userAssigned = stmt.S("User Assigned", "");
                        var workTask = stmt.S("Task Code", "");
                        var assignmentId = stmt.I("Collection Asgnmt ID", -1);
                        var workTaskId = stmt.I("Work Task ID", -1);

                        // End Amount captures the billing's current total at closing; User
                        // Reassigned is not written on this close.
                        if (userAssigned != "")
                        {
                            stmt.Update("Collection Assignmnt",
                                "*Collection Asgnmt ID", assignmentId,
                                "Completed By", loggedInUser,
                                "Date Completed", today,
                                "End Amount", ba,
                                "Complete Reason", CACR_REMOVE_FROM_COLLECTIONS);

                            dataChanged = true;
                        }

                        // The task is closed independently of the assignment, so a billing with
                        // only one of the two open records still has that record closed.
                        if (workTask != "")
                        {
                            stmt.Update("Worklist Task",
                                "*Work Task ID", workTaskId,
                                "Date Completed", today,
                                "Completed By", loggedInUser);

                            dataChanged = true;
                        }
                    }
                }

                stmt.Close();
                transaction.End(true);
            }

            return dataChanged;
        }

        /// <summary>
        /// Builds the display item for one billing on loggedInUser's worklist, using the most
        /// recent task and assignment of this balance type, whether open or completed. No
        /// transaction is opened because nothing is written.
        /// </summary>
        public static ManagedCollectItem GetManagedCollectItem(string loggedInUser, int billingNo, char agingType)
        {
            using (var con = new WelnenixCon())
            using (var stmt = con.NewStmt())
            {
                stmt.AddPar("user", loggedInUser);
                stmt.AddPar("billing", billingNo);
                stmt.AddPar("caType", agingType.ToString());
                // Each subquery ranks records by Date Completed, using the current time for an
                // open one, so an open task ranks above one completed yesterday. HasNote is 1 when
                // any Collection Note exists for the billing. Billing Header is left-joined here,
                // so a patient billing without a header still returns a row and gets index 0.
                // Ordering by Item and Sub Item takes the first of the billing's item rows. For
                // patient aging, isnull prefers the responsible patient's name parts and chart
                // over the guarantor's.
                stmt.Open("select top 1  w.[Billing Num], w.[Full Billing Total]" +
                        (agingType == WRK_INSURANCE_AGING_TYPE ? ", w.[Which Insurance Is Responsible]" : "") +
                        (agingType == WRK_PATIENT_AGING_TYPE ? ", case when bh.[Prim Accept Assign] <> 0 and bh.[Prim Ins Payment] = 0 and exists(select * from [History Header] hh where hh.[Billing] = w.[Billing Num] and hh.[Type] = " + HT_PRIMARY_BILLED + ") then " + (HT_PRIMARY_BILLED - 1) +
                            " when bh.[Sec Accept Assign] <> 0 and bh.[Sec Ins Payment] = 0 and exists(select * from [History Header] hh where hh.[Billing] = w.[Billing Num] and hh.[Type] = " + HT_SECONDARY_BILLED + ") then " + (HT_SECONDARY_BILLED - 1) +
                            " when bh.[Tert Accept Assign] <> 0 and bh.[Tert Ins Payment] = 0 and exists(select * from [History Header] hh where hh.[Billing] = w.[Billing Num] and hh.[Type] = " + HT_TERTIARY_BILLED + ") then " + (HT_TERTIARY_BILLED - 1) + " else 0 end [Which Insurance Is Responsible]" : "") +
                        ", w.[Chart Num], w.[Last Name]" + (agingType == WRK_INSURANCE_AGING_TYPE ? ", w.[Insured Is]" : ", w.[Responsible Is]") +
                        (agingType == WRK_INSURANCE_AGING_TYPE ? ", w.[Responsible Insurance], w.[Name]" : "") +
                        (agingType == WRK_PATIENT_AGING_TYPE ? ", isnull(w.[Responsible Patient First Name], w.[Responsible Guarantor First Name]) RpFirstName" : "") +
                        (agingType == WRK_PATIENT_AGING_TYPE ? ", isnull(w.[Responsible Patient Middle Initial], w.[Responsible Guarantor Middle Initial]) RpMiddleName" : "") +
                        (agingType == WRK_PATIENT_AGING_TYPE ? ", isnull(w.[Responsible Patient Last Name], w.[Responsible Guarantor Last Name]) RpLastName" : "") +
                        (agingType == WRK_PATIENT_AGING_TYPE ? ", isnull(w.[Responsible Patient Chart Number], w.[Responsible Guarantor Code]) RpCode" : "") +
                        ", case when cn.[Billing] is null then 0 else 1 end HasNote, wt.[Work Task ID], wt.[Task Code], wt.[Date Completed], wt.[Date Due], ca.[User Assigned] " +
                        "from " + (agingType == WRK_INSURANCE_AGING_TYPE ? "WrkInsuranceAging" : "WrkPatientAging") +
                        " w left join [Collection Note] cn on cn.[Billing] = w.[Billing Num] " +
                        "left join [Worklist Task] wt on wt.[Work Task ID] = (select top 1 [Work Task ID] from [Worklist Task] wt2 where wt2.[Billing] = w.[Billing Num] and wt2.[Balance Type] = @caType order by isnull([Date Completed], getdate()) desc) " +
                        "left join [Collection Assignmnt] ca on ca.[Collection Asgnmt ID] = (select top 1 [Collection Asgnmt ID] from [Collection Assignmnt] ca2 where ca2.[Billing] = w.[Billing Num] and ca2.[Balance Type] = @caType order by isnull([Date Completed], getdate()) desc) " +
                        (agingType == WRK_PATIENT_AGING_TYPE ? "left join [Billing Header] bh on bh.[Billing] = w.[Billing Num] " : "") +
                        "where w.[User] = @user and w.[Billing Num] = @billing order by w.[Billing Num],w.[Item],w.[Sub Item]");

                if (stmt.HasFld("Responsible Insurance"))
                    stmt.S("Responsible Insurance", "");

                if (stmt.HasFld("Responsible Patient Chart Number"))
                    stmt.S("Responsible Patient Chart Number", "");

                if (stmt.HasFld("Responsible Guarantor Code"))
                    stmt.S("Responsible Guarantor Code", "");

                string responsibleValue, responsibleName;
                // Insurance rows show the responsible insurance code and its name. Patient rows
                // show the patient-or-guarantor code and a name formatted as "Last, First", with "
                // M" appended only when a middle initial is present.
                if (agingType == WRK_INSURANCE_AGING_TYPE)
                {
                    responsibleValue = stmt.S("Responsible Insurance");
                    responsibleName = stmt.S("Name");
                }
                else
                {
                    responsibleValue = stmt.S("RpCode");
                    responsibleName = stmt.S("RpLastName") + ", " + stmt.S("RpFirstName") + (stmt.S("RpMiddleName", "") != "" ? " " + stmt.S("RpMiddleName") : "");
                }

                // Task and assignment fields fall back to 0, an empty string or DateTime.MinValue
                // when the billing has none. lInsuranceResponsible keeps the index exactly as
                // selected, without the plus one applied when an assignment is stored.
                // nResponsibleIsFld reads Insured Is for insurance rows and Responsible Is for
                // patient rows. cType holds the aging character's code, 73 for 'I' or 80 for 'P'.
                return new ManagedCollectItem
                {
                    szLastName = stmt.S("Last Name"),
                    szChart = stmt.S("Chart Num"),
                    BillingNo = stmt.I("Billing Num"),
                    bHasNotes = stmt.I("HasNote") != 0,
                    dblTotal = stmt.F("Full Billing Total"),
                    szResponsibleCode = responsibleValue,
                    szResponsibleName = responsibleName,
                    nResponsibleIsFld = (stmt.HasFld("Insured Is") ? stmt.I("Insured Is") : stmt.I("Responsible Is")),
                    nWorkTaskID = stmt.I("Work Task ID", 0),
                    szTaskCode = stmt.S("Task Code", ""),
                    lCompletedDate = stmt.T("Date Completed", DateTime.MinValue),
                    lDueDate = stmt.T("Date Due", DateTime.MinValue),
                    szCollectAgent = stmt.S("User Assigned", ""),
                    lInsuranceResponsible = stmt.I("Which Insurance Is Responsible"),
                    cType = (sbyte)agingType
                };
            }
        }
    }
}
