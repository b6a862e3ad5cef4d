-- Sample data for the example, loaded after src/Database/schema.sql.
-- Locations: 1 is the root, 2 a plant with the cells 3 and 4, 5 a second plant.
INSERT INTO location (id, parent_id) VALUES (1, NULL), (2, 1), (3, 2), (4, 2), (5, 1);

-- This database's device stands in cell 3.
INSERT INTO device_parameters VALUES ('TC-0001');
INSERT INTO device VALUES ('TC-0001', 3);

INSERT INTO event_history (event_id, location_id, outer_hsl_object_id, master_tool_id, component_type_id, data_query_profile_id, description) VALUES
    ('EVENT_LOG_ITEM_ID=1;OLD_MASTER_TOOL_ID=40;NEW_MASTER_TOOL_ID=41', 3, 100, NULL, 7, NULL, 'Drill 100 assembled on holder 41'),
    ('EVENT_LOG_ITEM_ID=2;OLD_COMPONENT_TYPE_ID=7;NEW_COMPONENT_TYPE_ID=8;NEW_LOCATION_ID=4', 4, 101, 41, 8, NULL, 'Drill bit of tool 101 replaced'),
    ('EVENT_LOG_ITEM_ID=2;OLD_COMPONENT_TYPE_ID=9;NEW_COMPONENT_TYPE_ID=10', 5, 200, NULL, 10, 3, 'Saw blade of tool 200 replaced');

-- The AdminGui dashboard of employee 1.
INSERT INTO customization (customization_type, employee_id, serialized_data) VALUES
    ('AdminGuiDashboard', 1, '[{"WidgetType":"CheckedOut","Column":0,"Row":0,"Width":8,"Height":4},{"WidgetType":"Reports","Column":8,"Row":0,"Width":8,"Height":4}]');
