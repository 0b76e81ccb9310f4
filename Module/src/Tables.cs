/*
 * Declares, as compile-time string constants, the table UIDs and field names of the add-on's user
 * tables. These cover a configuration table, notification types and notifications, SQL request and
 * result tables, and two tracking tables. Each table is a nested struct holding a Uid and, where
 * fields are named, a Fields struct; the trailing comment on each field gives its data type.
 * Because the values are const, they can be passed as attribute arguments, and the structs hold no
 * instance data. Field names are unique only within their table: ORDER and TIMESTAMP each appear
 * under two tables.
 */
namespace Module
{
    /// <summary>
    /// Attributes to configure DataLayerGenerator
    /// </summary>
    public struct Tables
    {
        public struct Config
        {
            public const string Uid = "BOY_CLOUD_CONFIG";

            public struct Fields
            {
                /// <summary>
                /// Stored as an integer, so version numbers compare numerically rather than as
                /// text.
                /// </summary>
                public const string ProcedureVersion = "PRODVERSION"; // Integer
            }
        }

        /// <summary>
        /// Only a Uid is declared; no field names are given for this table.
        /// </summary>
        public struct NotificationTypes
        {
            public const string Uid = "BOY_CLOUD_NOTI_TYPE";
        }

        public struct Notifications
        {
            public const string Uid = "BOY_CLOUD_NOTICE";

            /// <summary>
            /// Key and value column lists are kept as alpha text, and the integer NumOfColsInKey
            /// records how many key columns there are.
            /// </summary>
            public struct Fields
            {
                public const string ObjectType = "OBJECTTYPE"; // Integer
                public const string TransactionType = "TRANSTYPE"; // Alpha
                public const string NumOfColsInKey = "NUMOFCOLS"; // Integer
                public const string ListOfValueCols = "LISTOFVAL"; // Alpha
                public const string ListOfKeyCols = "LISTOFKEY"; // Alpha
                public const string Date = "DATE"; // Date
                /// <summary>
                /// Same column name as WarehouseTracking.Fields.Order; only the enclosing table
                /// tells them apart.
                /// </summary>
                public const string Order = "ORDER"; // Integer
            }
        }

        public struct SqlRequests
        {
            public const string Uid = "BOY_CLOUD_SQLREQ";

            public struct Fields
            {
                /// <summary>
                /// Typed TimestampID, unlike the alpha, integer, quantity and date types used by
                /// the other fields.
                /// </summary>
                public const string Timestamp = "TIMESTAMP"; // TimestampID
                public const string SqlQuery = "SQLQUERY"; // Alpha
                /// <summary>
                /// Typed alpha rather than integer, so the processed flag is held as text.
                /// </summary>
                public const string IsProcessed = "ISPROC"; // Alpha
            }
        }

        public struct SqlResults
        {
            public const string Uid = "BOY_CLOUD_SQLRES";

            /// <summary>
            /// Results go into fixed slots: twenty each of alpha, integer, quantity and date,
            /// eighty in all, plus an error code and message. Column names follow R_, a type
            /// letter, _ and a two-digit index; for example, ResultQuantity12 is R_Q_12 and
            /// ResultDate03 is R_D_03.
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Same column name and type as SqlRequests.Fields.Timestamp.
                /// </summary>
                public const string Timestamp = "TIMESTAMP"; // TimestampID
                /// <summary>
                /// Typed alpha, so whatever identifier it holds is stored as text.
                /// </summary>
                public const string SqlQueryId = "SQLQUERYID"; // Alpha
                /// <summary>
                /// Integer code, paired with the alpha ErrorMessage below.
                /// </summary>
                public const string ErrorCode = "ERRORCODE"; // integer
                public const string ErrorMessage = "ERRORMESSAGE"; // alpha
                /// <summary>
                /// Text slots 01 to 20. A result with more than twenty text columns has no slot for
                /// the rest.
                /// </summary>
                public const string ResultAlpha01 = "R_A_01"; // alpha
                public const string ResultAlpha02 = "R_A_02"; // alpha
                public const string ResultAlpha03 = "R_A_03"; // alpha
                public const string ResultAlpha04 = "R_A_04"; // alpha
                public const string ResultAlpha05 = "R_A_05"; // alpha
                public const string ResultAlpha06 = "R_A_06"; // alpha
                public const string ResultAlpha07 = "R_A_07"; // alpha
                public const string ResultAlpha08 = "R_A_08"; // alpha
                public const string ResultAlpha09 = "R_A_09"; // alpha
                public const string ResultAlpha10 = "R_A_10"; // alpha
                public const string ResultAlpha11 = "R_A_11"; // alpha
                public const string ResultAlpha12 = "R_A_12"; // alpha
                public const string ResultAlpha13 = "R_A_13"; // alpha
                public const string ResultAlpha14 = "R_A_14"; // alpha
                public const string ResultAlpha15 = "R_A_15"; // alpha
                public const string ResultAlpha16 = "R_A_16"; // alpha
                public const string ResultAlpha17 = "R_A_17"; // alpha
                public const string ResultAlpha18 = "R_A_18"; // alpha
                public const string ResultAlpha19 = "R_A_19"; // alpha
                public const string ResultAlpha20 = "R_A_20"; // alpha
                /// <summary>
                /// Integer slots, numbered 01 to 20 in the same way as the alpha family.
                /// </summary>
                public const string ResultInt01 = "R_I_01"; // integer
                public const string ResultInt02 = "R_I_02"; // integer
                public const string ResultInt03 = "R_I_03"; // integer
                public const string ResultInt04 = "R_I_04"; // integer
                public const string ResultInt05 = "R_I_05"; // integer
                public const string ResultInt06 = "R_I_06"; // integer
                public const string ResultInt07 = "R_I_07"; // integer
                public const string ResultInt08 = "R_I_08"; // integer
                public const string ResultInt09 = "R_I_09"; // integer
                public const string ResultInt10 = "R_I_10"; // integer
                public const string ResultInt11 = "R_I_11"; // integer
                public const string ResultInt12 = "R_I_12"; // integer
                public const string ResultInt13 = "R_I_13"; // integer
                public const string ResultInt14 = "R_I_14"; // integer
                public const string ResultInt15 = "R_I_15"; // integer
                public const string ResultInt16 = "R_I_16"; // integer
                public const string ResultInt17 = "R_I_17"; // integer
                public const string ResultInt18 = "R_I_18"; // integer
                public const string ResultInt19 = "R_I_19"; // integer
                public const string ResultInt20 = "R_I_20"; // integer
                /// <summary>
                /// Quantity-typed slots, kept as their own family apart from the integer slots.
                /// </summary>
                public const string ResultQuantity01 = "R_Q_01"; // quantity
                public const string ResultQuantity02 = "R_Q_02"; // quantity
                public const string ResultQuantity03 = "R_Q_03"; // quantity
                public const string ResultQuantity04 = "R_Q_04"; // quantity
                public const string ResultQuantity05 = "R_Q_05"; // quantity
                public const string ResultQuantity06 = "R_Q_06"; // quantity
                public const string ResultQuantity07 = "R_Q_07"; // quantity
                public const string ResultQuantity08 = "R_Q_08"; // quantity
                public const string ResultQuantity09 = "R_Q_09"; // quantity
                public const string ResultQuantity10 = "R_Q_10"; // quantity
                public const string ResultQuantity11 = "R_Q_11"; // quantity
                public const string ResultQuantity12 = "R_Q_12"; // quantity
                public const string ResultQuantity13 = "R_Q_13"; // quantity
                public const string ResultQuantity14 = "R_Q_14"; // quantity
                public const string ResultQuantity15 = "R_Q_15"; // quantity
                public const string ResultQuantity16 = "R_Q_16"; // quantity
                public const string ResultQuantity17 = "R_Q_17"; // quantity
                public const string ResultQuantity18 = "R_Q_18"; // quantity
                public const string ResultQuantity19 = "R_Q_19"; // quantity
                public const string ResultQuantity20 = "R_Q_20"; // quantity
                /// <summary>
                /// Date slots come last, and R_D_20 is the final result column.
                /// </summary>
                public const string ResultDate01 = "R_D_01"; // date
                public const string ResultDate02 = "R_D_02"; // date
                public const string ResultDate03 = "R_D_03"; // date
                public const string ResultDate04 = "R_D_04"; // date
                public const string ResultDate05 = "R_D_05"; // date
                public const string ResultDate06 = "R_D_06"; // date
                public const string ResultDate07 = "R_D_07"; // date
                public const string ResultDate08 = "R_D_08"; // date
                public const string ResultDate09 = "R_D_09"; // date
                public const string ResultDate10 = "R_D_10"; // date
                public const string ResultDate11 = "R_D_11"; // date
                public const string ResultDate12 = "R_D_12"; // date
                public const string ResultDate13 = "R_D_13"; // date
                public const string ResultDate14 = "R_D_14"; // date
                public const string ResultDate15 = "R_D_15"; // date
                public const string ResultDate16 = "R_D_16"; // date
                public const string ResultDate17 = "R_D_17"; // date
                public const string ResultDate18 = "R_D_18"; // date
                public const string ResultDate19 = "R_D_19"; // date
                public const string ResultDate20 = "R_D_20"; // date
            }
        }

        /// <summary>
        /// Pairs an integer DbType with an integer EntryId.
        /// </summary>
        public struct UniqueTransactionsTracking
        {
            public const string Uid = "BOY_CLOUD_UNIQUE";
            public struct Fields
            {
                public const string DbType = "DBTYPE"; // Integer
                public const string EntryId = "ENTRYID"; // Integer
            }
        }

        /// <summary>
        /// Sequence and Order are integers, and ItemCode is alpha.
        /// </summary>
        public struct WarehouseTracking
        {
            public const string Uid = "BOY_CLOUD_WAREHOUSE";
            public struct Fields
            {
                public const string Sequence = "SEQUENCE"; // Integer
                public const string ItemCode = "ITEMCODE"; // Alpha
                public const string Order = "ORDER"; // Integer
            }
        }
    }
}
