/*
 * Checks the kernel without showing a window: how control names map onto model members, what
 * events a dependent list raises as it changes, and how the clone action copies an object into its
 * list.
 */
using System.Collections.Generic;
using DataModel;
using Kernel.Action;
using Kernel.Data;
using Kernel.Description;
using Kernel.Edit;
using NavigatorExample;
using Xunit;

namespace NavigatorTests
{
    public class KernelTests
    {
        /// <summary>
        /// Names follow prefix_Entity_Member. The member decides whether the name means an
        /// attribute, a link or a dependent list, and the entity names the owner.
        /// </summary>
        [Fact]
        public void ParseNameFindsTheMemberOfTheNamedEntity()
        {
            using (MainForm form = new MainForm())
            {
                Kernel.Configuration.Model model = form.DM.DataModel;
                object descriptor = null;
                Assert.Equal(eHandlerType.Attribute, CustomHandler.ParseName(model, "te_Contract_Number", ref descriptor));
                Assert.Equal("Contract", ((Attribute)descriptor).Entity.Code);
                Assert.Equal(eHandlerType.Link, CustomHandler.ParseName(model, "gcol_Product_UnitSystem", ref descriptor));
                Assert.Equal("Product", ((RelationShip)descriptor).Entity_2.Code);
                Assert.Equal(eHandlerType.List, CustomHandler.ParseName(model, "gc_Contract_Products", ref descriptor));
                Assert.Equal("Product", ((RelationShip)descriptor).Entity_2.Code);
                // Each name fails: an unknown member, a member of another entity, no prefix, an
                // unknown entity, an empty string and null.
                foreach (string name in new[] { "te_Contract_Missing", "te_Product_Products", "Contract_Number", "te_Well_Number", "", null })
                {
                    Assert.Equal(eHandlerType.Unknown, CustomHandler.ParseName(model, name, ref descriptor));
                    // descriptor still holds a result from an earlier call, so this shows that a
                    // failure resets it to null.
                    Assert.Null(descriptor);
                }
            }
        }

        [Fact]
        public void ListNewAndRemovalRaiseTheirModifications()
        {
            using (MainForm form = new MainForm())
            {
                List<CustomModification> raised = new List<CustomModification>();
                form.DM.DataChanged += (sender, modification) => raised.Add(modification);
                DMObjectList products = form.Contract.GetList("Products");

                // Three products already exist, so the new one gets index 3 and becomes Last.
                DMObject created = products.New();
                Assert.IsType<Product>(created);
                Assert.Same(form.Contract, created.Owner);
                Assert.Equal(3, created.Index);
                Assert.Same(created, products.Last);
                Assert.Contains(created, form.DM.GetObjects(created.Descriptor));
                Assert.Same(created, Assert.IsType<ObjectCreated>(raised[0]).Object);

                created.SetValue("Name", "Valve");
                // Writing the same value again raises nothing, so there are two events in all.
                created.SetValue("Name", "Valve");
                Assert.Equal(2, raised.Count);
                Assert.Equal("Name", Assert.IsType<ValueChanged>(raised[1]).Desciptor.Code);
                // An attribute code the entity lacks throws KeyNotFoundException.
                Assert.Throws<KeyNotFoundException>(() => created.SetValue("Weight", 1));

                products.Remove(created);
                // A removed object reports index -1.
                Assert.Equal(-1, created.Index);
                Assert.DoesNotContain(created, form.DM.GetObjects(created.Descriptor));
                Assert.Same(created, Assert.IsType<ObjectDeleted>(raised[2]).Object);

                DMObject pipe = products[0];
                products.Clear();
                Assert.Empty(form.DM.GetObjects(pipe.Descriptor));
                // Clear removes indices 2, 1 and 0 in that order, which raises events 3, 4 and 5.
                // Pipe was at index 0, so it is the last one, event 5.
                Assert.Same(pipe, Assert.IsType<ObjectDeleted>(raised[5]).Object);
            }
        }

        /// <summary>
        /// The last argument decides whether dependent lists are copied. Values and links are
        /// always copied, and a link keeps pointing to the same target.
        /// </summary>
        [Fact]
        public void CloneCopiesValuesAndLinksAndDependentListsOnlyWhenAsked()
        {
            using (MainForm form = new MainForm())
            {
                DMObjectList products = form.Contract.GetList("Products");
                DMObject pipe = products[0];

                Assert.True(CustomAction.Execute(typeof(CloneObjectAction), form.DM, pipe, false));
                DMObject copy = products.Last;
                Assert.Equal(4, products.Count);
                Assert.Equal(1200.50m, copy.GetValue("Price"));
                Assert.Same(pipe.GetLink("UnitSystem").Target, copy.GetLink("UnitSystem").Target);
                Assert.Empty(copy.GetList("Packages"));

                Assert.True(CustomAction.Execute(typeof(CloneObjectAction), form.DM, pipe, true));
                // The deep copy's first package carries the original quantity of 10.
                Assert.Equal(10, products.Last.GetList("Packages")[0].GetValue("Quantity"));

                // an object outside any list has no place for its copy
                Assert.False(CustomAction.Execute(typeof(CloneObjectAction), form.DM, form.Contract, false));
                // The failed clone leaves the one Contract object alone in the manager.
                Assert.Single(form.DM.GetObjects(form.Contract.Descriptor));
            }
        }
    }
}
