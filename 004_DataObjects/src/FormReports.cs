/*
 * Defines a serializable user record and the mapping between per-form rights and a permission bit
 * set. PrivilagesFromMyCar turns an EPermissions mask into a form-id-to-right dictionary with one
 * entry per mapped form. PrivilagesToMyCar turns such a dictionary back into a mask, either
 * through PowerUserPermission, which ORs one GetPermission result per form, or by setting every
 * bit for usrAdmin, usrDealer, usrPublicExchename and usrEventLogApi. User carries its Permissions
 * mask through Clone and the binary format as an unsigned 32-bit value.
 */
using System;
using System.IO;
using Torlafen.DataTypes;

namespace DataObjects
{
    public class User : ISerialize
    {
        public int          IdUser;
        public int          IdOwner;
        public EUserRightLevel UserLevel;
        public int          IdPerson;
        public string       Name = "";
        public string       LastName = "";
        public EPermissions Permissions;
        public string Login = "";
        public User()
        {}

        /// <summary>
        /// Copies each of the eight fields one by one into a new instance.
        /// </summary>
        public User Clone()
        {
            var u = new User();
            u.IdUser = IdUser;
            u.IdOwner = IdOwner;
            u.UserLevel = UserLevel;
            u.IdPerson = IdPerson;
            u.Name = Name;
            u.LastName = LastName;
            u.Permissions = this.Permissions;
            u.Login = this.Login;

            return u;
        }

        /// <summary>
        /// The field order here is the wire format: Deserialize reads the same eight values in the
        /// same order, with UserLevel cast to int and Permissions to UInt32.
        /// </summary>
        public void Serialize(BinaryWriter bw)
        {
            bw.Write(IdUser);
            bw.Write(IdOwner);
            bw.Write((int)UserLevel);
            bw.Write(IdPerson);
            bw.Write(Name);
            bw.Write(LastName);
            // Written as UInt32, so every bit of the mask comes back, including the all-ones value
            // that PrivilagesToMyCar gives the admin-type levels.
            bw.Write((UInt32)Permissions);
            bw.Write(Login);
        }

        public void Deserialize(BinaryReader br)
        {
            IdUser       = br.ReadInt32();
            IdOwner      = br.ReadInt32();
            UserLevel    = (EUserRightLevel)br.ReadInt32();
            IdPerson     = br.ReadInt32();
            Name         = br.ReadString();
            LastName     = br.ReadString();
            Permissions  = (EPermissions)br.ReadUInt32();
            Login        = br.ReadString();
        }
    }

    public static class Permissions
    {
        /****Сопоставление прав на таблицы и формы, в Онлайн страницах****/
        public static EPermissions PrivilagesToMyCar(EUserRightLevel rightLevel, System.Collections.Generic.Dictionary<int, EObjectRights> formsRight)
        {
            // Starts empty, so any right level not listed in the switch yields no permissions.
            EPermissions p = EPermissions.None;

            switch (rightLevel)
            {
                // These three levels get only the flags whose forms formsRight allows, with the
                // per-form defaults of PowerUserPermission.
                case EUserRightLevel.usrClient: //владелец
                case EUserRightLevel.usrSuperVisor: //супервайзер
                case EUserRightLevel.usrViewer: //наблюдатель
                    p = PowerUserPermission(formsRight);
                    break;
                case EUserRightLevel.usrAdmin: //дилер, admin
                case EUserRightLevel.usrDealer: //поставщик
                case EUserRightLevel.usrPublicExchename://внешнее приложение
                case EUserRightLevel.usrEventLogApi://Сегмент приложения сервера MELSARIA: внешние API (не выгружать в ASP !!!!!!!)
                    // All 32 bits are set, so every permission flag tests true and formsRight is
                    // not read for these levels.
                    p = (EPermissions)uint.MaxValue;
                    break;
                // The trial level takes the same per-form mapping as the first group.
                case EUserRightLevel.usrTrial:
                    p = PowerUserPermission(formsRight);
                    break;
            }

            return p;
        }

        /// <summary>
        /// Builds a new dictionary with one entry for each of the 16 mapped forms: Access when the
        /// mask shares any bit with that form's flag, else Deny. Example: p = Vehicles | Position
        /// gives Access for FCardCars_________ and FormStatusMap_____ and Deny for the other 14.
        /// Every key is present, so passing this result to PrivilagesToMyCar for a per-form level
        /// returns exactly the mapped bits of p, and the Deny default for FListDevices______ never
        /// applies.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, EObjectRights> PrivilagesFromMyCar(EPermissions p)
        {
            return new System.Collections.Generic.Dictionary<int, EObjectRights>
                {
                    {(int)EGaltavanForms.FCardCars_________, (p & EPermissions.Vehicles)            > 0 ? EObjectRights.Access : EObjectRights.Deny},
                    {(int)EGaltavanForms.FormStatusMap_____, (p & EPermissions.Position)            > 0 ? EObjectRights.Access : EObjectRights.Deny},
                    {(int)EGaltavanForms.FormStatusTab_____, (p & EPermissions.CurrentParams)       > 0 ? EObjectRights.Access : EObjectRights.Deny},
                    {(int)EGaltavanForms.RSLOT_PO__________, (p & EPermissions.RepRoutes)           > 0 ? EObjectRights.Access : EObjectRights.Deny},
                    {(int)EGaltavanForms.ASP_PO____________, (p & EPermissions.ChartParams)         > 0 ? EObjectRights.Access : EObjectRights.Deny},
                    {(int)EGaltavanForms.SPEED_PP__________, (p & EPermissions.ChartRestrictions)   > 0 ? EObjectRights.Access : EObjectRights.Deny},
                    {(int)EGaltavanForms.FAlarms___________, (p & EPermissions.NotifiSettings)      > 0 ? EObjectRights.Access : EObjectRights.Deny},
                    {(int)EGaltavanForms.RTR_PR____________, (p & EPermissions.StatsExploitation)   > 0 ? EObjectRights.Access : EObjectRights.Deny},
                    {(int)EGaltavanForms.ADYN_PO___________, (p & EPermissions.StatsExceed)         > 0 ? EObjectRights.Access : EObjectRights.Deny},
                    {(int)EGaltavanForms.FormClientAreasMap, (p & EPermissions.Areas)               > 0 ? EObjectRights.Access : EObjectRights.Deny},
                    {(int)EGaltavanForms.FPersonals________, (p & EPermissions.Persons)             > 0 ? EObjectRights.Access : EObjectRights.Deny},
                    {(int)EGaltavanForms.FListDevices______, (p & EPermissions.Devices)             > 0 ? EObjectRights.Access : EObjectRights.Deny},
                    {(int)EGaltavanForms.FTaskEvents_______, (p & EPermissions.ServiceManager)      > 0 ? EObjectRights.Access : EObjectRights.Deny},
                    {(int)EGaltavanForms.COST_ALL__________, (p & EPermissions.Costs)               > 0 ? EObjectRights.Access : EObjectRights.Deny},
                    {(int)EGaltavanForms.EPP_PO____________, (p & EPermissions.RepVat)              > 0 ? EObjectRights.Access : EObjectRights.Deny},
                    {(int)EGaltavanForms.ECO_PO____________, (p & EPermissions.RepEcoSafe)          > 0 ? EObjectRights.Access : EObjectRights.Deny}
                };
        }

        /// <summary>
        /// ORs one flag per form onto None, and each GetPermission call adds its flag or nothing.
        /// Forms missing from formsRight default to allowed, except FListDevices______, whose Deny
        /// default leaves Devices out. An empty dictionary therefore yields every mapped flag
        /// except Devices.
        /// </summary>
        static EPermissions PowerUserPermission(System.Collections.Generic.Dictionary<int, EObjectRights> formsRight)
        {
            return EPermissions.None |
                   GetPermission(formsRight, EGaltavanForms.FCardCars_________,    EObjectRights.Access, EPermissions.Vehicles) |
                   GetPermission(formsRight, EGaltavanForms.FormStatusMap_____,    EObjectRights.Access, EPermissions.Position) |
                   GetPermission(formsRight, EGaltavanForms.FormStatusTab_____,    EObjectRights.Access, EPermissions.CurrentParams) |
                   GetPermission(formsRight, EGaltavanForms.RSLOT_PO__________,    EObjectRights.Access, EPermissions.RepRoutes) |
                   GetPermission(formsRight, EGaltavanForms.ASP_PO____________,    EObjectRights.Access, EPermissions.ChartParams) |
                   GetPermission(formsRight, EGaltavanForms.SPEED_PP__________,    EObjectRights.Access, EPermissions.ChartRestrictions) |
                   GetPermission(formsRight, EGaltavanForms.FAlarms___________,    EObjectRights.Access, EPermissions.NotifiSettings) |
                   GetPermission(formsRight, EGaltavanForms.RTR_PR____________,    EObjectRights.Access, EPermissions.StatsExploitation) |
                   GetPermission(formsRight, EGaltavanForms.ADYN_PO___________,    EObjectRights.Access, EPermissions.StatsExceed) |
                   GetPermission(formsRight, EGaltavanForms.FormClientAreasMap,    EObjectRights.Access, EPermissions.Areas) |
                   GetPermission(formsRight, EGaltavanForms.FPersonals________,    EObjectRights.Access, EPermissions.Persons) |
                   GetPermission(formsRight, EGaltavanForms.FListDevices______,    EObjectRights.Deny,   EPermissions.Devices) |
                   GetPermission(formsRight, EGaltavanForms.FTaskEvents_______,    EObjectRights.Access, EPermissions.ServiceManager) |
                   GetPermission(formsRight, EGaltavanForms.COST_ALL__________,    EObjectRights.Access, EPermissions.Costs) |
                   GetPermission(formsRight, EGaltavanForms.EPP_PO____________,    EObjectRights.Access, EPermissions.RepVat) |
                   GetPermission(formsRight, EGaltavanForms.ECO_PO____________,    EObjectRights.Access, EPermissions.RepEcoSafe);
        }

        /// <summary>
        /// Returns permission when the form's stored right is Access, or when the form is missing
        /// and defAccess is Access. Any other stored right, or a missing form with a non-Access
        /// default, returns None. A stored entry always overrides defAccess, and formsRight must
        /// not be null because TryGetValue is called on it.
        /// </summary>
        static EPermissions GetPermission(System.Collections.Generic.Dictionary<int, EObjectRights> formsRight, EGaltavanForms form, EObjectRights defAccess, EPermissions permission)
        {
            EObjectRights access;
            if ( formsRight.TryGetValue((int)form, out access) )
            {
                if ( access != EObjectRights.Access ) return EPermissions.None;
                return permission;
            }
            else
            {
                if ( defAccess != EObjectRights.Access ) return EPermissions.None;
                return permission;
            }
        }
    }
}
