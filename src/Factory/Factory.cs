/*
 * Factories that return a new instance on every call. DBFactory gives out the session and the form
 * mappers named in the menu config, BsnsFactory gives out the business DAL classes, and
 * ValidateFactory gives out one AttributeValidate per validator kind.
 */
using System;
using Cost.DAL;
using Cost.Enum;
using Cost.IDAL;

namespace Cost.Factory
{
    /// <summary>
    /// Creates the data-access classes: the session, and the form mappers named in the menu config.
    /// </summary>
    public static class DBFactory
    {
        public static IActionTemplate CreateAction()
        {
            // Each call opens a separate session, which the caller must close with closeSession.
            return new ActionTemplate();
        }

        /// <summary>The mapper named by the config (a full type name), or the default one.</summary>
        public static IBox CreateBox(string box)
        {
            // Type.GetType with true throws when the name can't be resolved. A name outside this
            // assembly and mscorlib must be assembly-qualified.
            return string.IsNullOrEmpty(box) ? new DefaultBox() : (IBox)Activator.CreateInstance(Type.GetType(box, true));
        }

        public static IUnBox CreateUnBox(string unbox)
        {
            return string.IsNullOrEmpty(unbox) ? new DefaultUnBox() : (IUnBox)Activator.CreateInstance(Type.GetType(unbox, true));
        }
    }

    /// <summary>
    /// Nothing here is cached, so two calls give two separate objects.
    /// </summary>
    public static class BsnsFactory
    {
        public static IAutoBak CreateAutoBak() { return new AutoBakDAL(); }
        public static IDbu CreateDbu() { return new DbuDAL(); }
        public static ILoginUser CreateLoginUser() { return new LoginUserDAL(); }
        public static ICostNumber CreateCostNumber() { return new CostNumberDAL(); }
        public static IProjectDAL CreateProjectDAL() { return new ProjectDAL(); }
        public static IHtmlFace CreateHtmlFace() { return new HtmlFaceDAL(); }
        public static ITmp CreateTmp() { return new TmpDAL(); }
        public static IBuildTab CreateBuildTab() { return new BuildTab(); }
        public static IItemView CreateItemView() { return new ItemViewDAL(); }
    }

    public static class ValidateFactory
    {
        public static IValidate CreateVaildate(ValidateEnum kind)
        {
            return new AttributeValidate(kind);
        }
    }
}
