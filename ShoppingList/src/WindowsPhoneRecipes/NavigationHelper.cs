/*
 * Mutable value type holding a navigation's target URI, current URI and navigation mode; being a
 * struct, it is copied on assignment, so changes made to a copy do not affect the original.
 */
using System;
using System.Windows.Navigation;

namespace WindowsPhoneRecipes
{
    struct NavigationHelper
    {
        private Uri targetUri;
        private Uri currentUri;
        private NavigationMode navMode;

        public Uri TargetUri
        {
            get { return (this.targetUri); }
            set { this.targetUri = value; }
        }

        public Uri CurrentUri
        {
            get { return (this.currentUri); }
            set { this.currentUri = value; }
        }

        public NavigationMode NavMode
        {
            get { return (this.navMode); }
            set { this.navMode = value; }
        }
    }
}
