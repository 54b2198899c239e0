/*
 * Holds one farm field's data for data binding. Most settable properties store into a backing
 * member and then raise PropertyChanged with their own name, so a bound view refreshes after an
 * assignment. CropVariety, BusinessYears and Measures are plain auto-properties and raise nothing.
 * The copy constructor gives a clone that can be edited without changing the source in most
 * places: contours, crop, crop variety and statistics are rebuilt through their own copy
 * constructors. The bounds array is new but holds the same Location objects, and the year map and
 * measures are shared by reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DalveTra.MeteoStation.Web.Models
{
    /// <summary>
    /// The event carries only the property name, so a handler must read the new value back from the
    /// instance.
    /// </summary>
    public class Field : INotifyPropertyChanged
    {
        //
        // Unique identifier.
        //

        private Int32 id;



        //
        // Identifier of the [Farm] to which the field belongs.
        //

        private Int32 farmID;



        //
        // Name of the [Farm] to which the field belongs.
        //

        private String farmName;



        //
        // the field name
        //
        private string name { get; set; }



        /// <summary>
        /// Nullable, so a field may carry no area at all; nothing here checks its sign or units.
        /// </summary>
        private decimal? area { get; set; }



        //
        // Coordinates of the boundary points of the field.
        //

        private Location[] bounds;



        //
        // Coordinates of the contour lines of the field.
        //

        private Location[][] contours;



        /// <summary>
        /// Crop of the year.
        /// </summary>
        private Crop crop;


        //
        // Date and time when the field was registered.
        //

        private DateTime registered;



        //
        // Flag to control whether the field is hidden for users.
        //

        private Boolean isHidden;



        //
        // Statistics and visualizations related to the field.
        //

        private AgroStatistics statistics;

        /// <summary>
        /// Leaves every member at its default: references null, ID and FarmID zero, Registered at
        /// DateTime.MinValue, IsHidden false.
        /// </summary>
        public Field() 
        {
        
        }
        /// <summary>
        /// Members of field are read without a check, so a null argument throws
        /// NullReferenceException.
        /// </summary>
        public Field(Field field) 
        {
            this.id = field.id;
            this.farmID = field.farmID;
            this.farmName = field.farmName;
            this.name = field.name;
            this.area = field.area;
            
            if (field.bounds != null)
            {
                // The array is new, so replacing its elements does not touch the source, but
                // Array.Copy copies references, so both fields share the same Location objects.
                this.bounds = new Location[field.bounds.Length];
                Array.Copy(field.bounds, this.bounds, field.bounds.Length);
            }

            if (field.contours != null)
            {
                // Each inner ring and each point is rebuilt through the Location copy constructor,
                // so the clone shares no contour points with the source; a null inner ring throws
                // ArgumentNullException here.
                this.contours = field.contours.Select(x => x.Select(z => new Location(z)).ToArray()).ToArray();
            }

            // Goes through the Crop property, so assigning it raises PropertyChanged, which has no
            // subscribers yet on a new instance.
            if (field.Crop != null)
            {
                this.Crop = new Crop(field.Crop);
            }

            if (field.CropVariety != null)
            {
                this.CropVariety = new CropVarietyDefinition(field.CropVariety);
            }

            this.registered = field.registered;
            this.isHidden = field.isHidden;

            if (field.statistics != null)
            {
                this.statistics = new AgroStatistics(field.statistics);
            }

            // Shared references: changes to the dictionary or to the measures object made through
            // either Field are seen by both.
            this.BusinessYears = field.BusinessYears;
            this.Measures = field.Measures;
        }

            // interface INotifyPropertyChanged

            public event PropertyChangedEventHandler PropertyChanged;

                /// <summary>
                /// With no subscribers the event is null and nothing is raised. Names are passed as
                /// literals, so renaming a property means updating its string too.
                /// </summary>
                protected void OnPropertyChanged(String propertyName)
                {
                    if (this.PropertyChanged != null)
                    {
                        this.PropertyChanged(
                            this,
                            new PropertyChangedEventArgs(propertyName));
                    }
                }



            public Int32 ID 
            {
                get
                {
                    return this.id;
                }



                set
                {
                    this.id = value;
                   
                    // Raised on every assignment, even when the new value equals the old one.
                    this.OnPropertyChanged("ID");
                }
            }



            public Int32 FarmID
            {
                get
                {
                    return this.farmID;
                }



                set
                {
                    this.farmID = value;

                    this.OnPropertyChanged("FarmID");
                }
            }



            public String FarmName
            {
                get
                {
                    return this.farmName;
                }



                set
                {
                    this.farmName = value;

                    this.OnPropertyChanged("FarmName");
                }
            }


            public String Name
            {
                get
                {
                    return this.name;
                }



                set
                {
                    this.name = value;

                    this.OnPropertyChanged("Name");
                }
            }


            public decimal? Area
            {
                get
                {
                    return this.area;
                }

                set
                {
                    this.area = value;

                    this.OnPropertyChanged("Area");
                }
            }


            public Location[] Bounds
            {
                get
                {
                    return this.bounds;
                }



                set
                {
                    this.bounds = value;

                    this.OnPropertyChanged("Bounds");
                    // Points reads through Bounds, so listeners bound to Points are told to
                    // refresh as well.
                    this.OnPropertyChanged("Points");
                }
            }

            /// <summary>
            /// Read-only alias with no backing member; it returns the same array instance, not a
            /// copy.
            /// </summary>
            public Location[] Points
            {
                get {
                    return this.Bounds;
                }
            }


            public Location[][] Contours
            {
                get
                {
                    return this.contours;
                }



                set
                {
                    this.contours = value;

                    // Only replacing the whole array raises the event; changing an element inside
                    // the existing array does not.
                    this.OnPropertyChanged("Contours");
                }
            }



            public Crop Crop
            {
                get
                {
                    return this.crop;
                }



                set
                {
                    this.crop = value;

                    this.OnPropertyChanged("Crop");
                }
            }



            /// <summary>
            /// Auto-property without notification, so bound views are not told when it changes.
            /// </summary>
            public CropVarietyDefinition CropVariety { get; set; }



            public DateTime Registered 
            {
                get
                {
                    return this.registered;
                }



                set
                {
                    this.registered = value;

                    this.OnPropertyChanged("Registered");
                }
            }



            public Boolean IsHidden
            {
                get
                {
                    return this.isHidden;
                }



                set
                {
                    this.isHidden = value;

                    this.OnPropertyChanged("IsHidden");
                }
            }



            public AgroStatistics Statistics
            {
                get
                {
                    return this.statistics;
                }



                set
                {
                    this.statistics = value;

                    this.OnPropertyChanged("Statistics");
                }
            }

            /// <summary>
            /// Keyed by int and, like Measures, raises no change notification.
            /// </summary>
            public Dictionary<int, Crop> BusinessYears { get; set; }

            public MeasureInfoModel Measures { get; set; }
    }
}
